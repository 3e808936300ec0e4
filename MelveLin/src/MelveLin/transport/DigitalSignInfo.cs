using System.Collections.Generic;

namespace MelveLin.transport
{
    /// <summary>
    /// Открепленная подпись документа контейнера: файл подписи в архиве, роль подписанта и сама подпись (CMS)
    /// </summary>
    public class DigitalSignInfo
    {
        public string FileName { get; set; }
        public string Role { get; set; }
        public byte[] SignData { get; set; }
    }

    /// <summary>
    /// Подписи документа контейнера
    /// </summary>
    public class SignList : List<DigitalSignInfo>
    {
    }
}
