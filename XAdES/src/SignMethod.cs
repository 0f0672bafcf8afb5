/*
 * The two signing modes passed to SignDocument; the tests use Question.
 */
namespace XAdES
{
    public enum SignMethod
    {
        Question,
        ForceExternal
    }
}
