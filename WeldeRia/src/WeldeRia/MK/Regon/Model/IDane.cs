/*
 * Lets callers read the records of any implementing model as one IRecord array.
 */
namespace WeldeRia.MK.Regon.Model {
    public interface IDane {
        IRecord[] Data { get; }
    }
}
