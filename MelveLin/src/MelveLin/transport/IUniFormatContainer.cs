using System.Collections.Generic;

namespace MelveLin.transport
{
    /// <summary>
    /// Документ транспортного контейнера (то, что видно без знания конкретного формата)
    /// </summary>
    public interface IUniFormDocument
    {
        string DocType { get; }
        byte[] DocContent { get; }
        bool Crypted { get; }
        byte[] DocEncryptedContent { get; }
    }

    public interface IUniFormatContainer
    {
        IEnumerable<IUniFormDocument> IDocs { get; }
    }
}
