/*
 * Generic contract for turning a value of type T into a CBORObject.
 */
namespace PeterO.Cbor;

public interface ICBORConverter<T>
{
    CBORObject ToCBORObject(T obj);
}
