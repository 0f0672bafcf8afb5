/*
 * Names what is hashed; Signature is its only value.
 */
namespace XAdES
{
    public enum HashWhat
    {
        Signature
    }
}
