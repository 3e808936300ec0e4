namespace MelveLin.transport
{
    /// <summary>
    /// Контейнер обмена в формате ПФР: то же устройство, корневой тэг описания - "пакет"
    /// </summary>
    public class PFRUniContainer : UniFormatContainer
    {
        public PFRUniContainer()
        {
            ROOT_TAG = "пакет";
        }

        public PFRUniContainer(UniFormatAbonent sender, UniFormatAbonent recipient, string exchangeId, string exchangeType, string transactionType)
            : base(sender, recipient, exchangeId, exchangeType, transactionType)
        {
            ROOT_TAG = "пакет";
        }

        public PFRUniContainer(string filename, byte[] content) : base(filename, content)
        {
        }
    }

    /// <summary>
    /// Контейнер обмена Росстата/ЦЗН (формат ПФР); его документы - RSUniDocument
    /// </summary>
    public class RSUniContainer : PFRUniContainer
    {
        public RSUniContainer(UniFormatAbonent sender, UniFormatAbonent recipient, string exchangeId, string exchangeType, string transactionType)
            : base(sender, recipient, exchangeId, exchangeType, transactionType)
        {
        }

        public RSUniContainer(string filename, byte[] content) : base(filename, content)
        {
        }

        protected override UniFormDocument createDocument()
        {
            return new RSUniDocument();
        }
    }

    /// <summary>
    /// Документ контейнера Росстата/ЦЗН
    /// </summary>
    public class RSUniDocument : UniFormDocument
    {
    }
}
