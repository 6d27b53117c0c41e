/*
 * Extends ICBORConverter with the reverse step, turning a CBORObject back into a T.
 */
namespace PeterO.Cbor;

public interface ICBORToFromConverter<T> : ICBORConverter<T>
{
    T FromCBORObject(CBORObject obj);
}
