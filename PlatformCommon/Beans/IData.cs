/*
 * Contract for types that write themselves to, and read themselves back from, binary streams.
 */
using System.IO;

namespace PlatformCommon.Beans
{
    public interface IData
    {
        void Write(BinaryWriter writer);

        void Read(BinaryReader reader);
    }
}
