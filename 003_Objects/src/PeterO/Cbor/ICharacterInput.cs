/*
 * Character reader over ints: ReadChar returns one, and Read takes an int array with an index and
 * a length.
 */
namespace PeterO.Cbor;

internal interface ICharacterInput
{
    int ReadChar();

    int Read(int[] chars, int index, int length);
}
