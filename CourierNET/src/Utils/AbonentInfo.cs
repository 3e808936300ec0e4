/*
 * Holds one participant of a 5.34 document and moves it between XML attributes and plain fields.
 * parse reads either the organization attributes or the individual's ИННФЛ and ФИО child.
 * extractAddressData fills address from an АдрРФ child. appendAbonentInfoXML writes the
 * organization or individual shape back. Reading picks the branch by whether ИННЮЛ has a value,
 * while writing picks it by isJurLico, which looks only at the length of inn. Callers filling the
 * object by hand must therefore make inn, and name/kpp or fio, agree with each other.
 */
using System;
using System.Xml;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.Documents
{
    /// <summary>
    /// Участник документа формата 5.34 (налогоплательщик, отправитель, подписант): организация
    /// (НаимОрг, ИННЮЛ, КПП) или физлицо (ИННФЛ, ФИО), адрес, сведения о подписанте.
    /// </summary>
    public class AbonentInfo
    {
        /// <summary>
        /// Name parts of an individual. appendAbonentInfoXML leaves out Отчество when middleName is
        /// null or empty.
        /// </summary>
        public class FIO
        {
            public string lastName;
            public string firstName;
            public string middleName;
        }

        /// <summary>
        /// Russian address as plain strings. appendAddress in the letter document writes only the
        /// non-empty ones.
        /// </summary>
        public class Address
        {
            public string regionCode;
            public string postIndex;
            public string rajon;
            public string city;
            public string town;
            public string street;
            public string houseNum;
            public string buildingNum;
            public string appartmentNum;
        }

        /// <summary>
        /// Signer details used by the letter document. When an AbonentInfo has none, a default
        /// instance is used, so signType is 1.
        /// </summary>
        public class SignerExtraInfo
        {
            public string position;
            /// <summary>1 - руководитель, 2 - представитель.</summary>
            public int signType = 1;
        }

        /// <summary>
        /// For an individual, parse builds this from the ФИО parts, for example "Ivanov Ivan" when
        /// Отчество is empty.
        /// </summary>
        public string name;
        public string inn;
        public string kpp;
        public string ogrn;
        public string email;
        public FIO fio;
        public Address address;
        public SignerExtraInfo signerExtraInfo;

        public AbonentInfo() { }

        public AbonentInfo(string name, string inn, string kpp)
        {
            this.name = name;
            this.inn = inn;
            this.kpp = kpp;
        }

        /// <summary>
        /// Only an INN of exactly 10 characters counts as an organization. A null INN, or one of
        /// any other length such as 12, is written as an individual.
        /// </summary>
        public bool isJurLico
        {
            get { return inn != null && inn.Length == 10; }
        }

        /// <summary>Чтение из узла с атрибутами НаимОрг/ИННЮЛ/КПП или ИННФЛ и дочерним ФИО.</summary>
        public virtual void parse(XmlNode node)
        {
            // A missing participant node is a hard error, not an empty participant.
            if (node == null) throw new Exception("Отсутствуют сведения об участнике документа");
            inn = XmlUtil.getAttrValue(node, "ИННЮЛ");
            // A non-empty ИННЮЛ means an organization. Name and КПП are read, and the ФИО child is
            // ignored.
            if (inn != "")
            {
                name = XmlUtil.getAttrValue(node, "НаимОрг");
                kpp = XmlUtil.getAttrValue(node, "КПП");
                return;
            }
            // Individual branch: name is replaced only when a ФИО child exists, otherwise it keeps
            // its earlier value.
            inn = XmlUtil.getAttrValue(node, "ИННФЛ");
            XmlNode fioNode = node.SelectSingleNode("ФИО");
            if (fioNode != null)
            {
                fio = new FIO
                {
                    lastName = XmlUtil.getAttrValue(fioNode, "Фамилия"),
                    firstName = XmlUtil.getAttrValue(fioNode, "Имя"),
                    middleName = XmlUtil.getAttrValue(fioNode, "Отчество")
                };
                // Trim only removes spaces at the ends, so an empty first name with a middle name
                // still leaves two spaces between the other parts.
                name = (fio.lastName + " " + fio.firstName + " " + fio.middleName).Trim();
            }
        }

        /// <summary>
        /// Адрес участника из блока Адрес документа 5.34: АдрРФ - по его атрибутам; у иностранного адреса (АдрИнф)
        /// полей адреса в РФ нет, они остаются пустыми.
        /// </summary>
        protected void extractAddressData(XmlNode addressNode)
        {
            // address is replaced even when there is no АдрРФ. After this call it is never null,
            // but all its fields may be empty.
            address = new Address();
            XmlNode rf = XmlUtil.getFirstSubnodeByTag(addressNode, "АдрРФ");
            if (rf == null) return;
            address.postIndex = XmlUtil.getAttrValue(rf, "Индекс");
            address.regionCode = XmlUtil.getAttrValue(rf, "КодРегион");
            address.rajon = XmlUtil.getAttrValue(rf, "Район");
            address.city = XmlUtil.getAttrValue(rf, "Город");
            address.town = XmlUtil.getAttrValue(rf, "НаселПункт");
            address.street = XmlUtil.getAttrValue(rf, "Улица");
            address.houseNum = XmlUtil.getAttrValue(rf, "Дом");
            address.buildingNum = XmlUtil.getAttrValue(rf, "Корпус");
            address.appartmentNum = XmlUtil.getAttrValue(rf, "Кварт");
        }

        /// <summary>Добавляет к узлу элемент участника: ulTagName для организации, flTagName для физлица.</summary>
        public virtual XmlElement appendAbonentInfoXML(XmlNode node, string ulTagName, string flTagName)
        {
            XmlElement el;
            // The element name and attribute set depend only on the INN length, not on how the
            // object was parsed.
            if (isJurLico)
            {
                el = XmlUtil.AppendNode(node, ulTagName);
                XmlUtil.setAttrValue(el, "НаимОрг", name);
                XmlUtil.setAttrValue(el, "ИННЮЛ", inn);
                // КПП is optional and omitted when empty.
                if (!string.IsNullOrEmpty(kpp)) XmlUtil.setAttrValue(el, "КПП", kpp);
            }
            else
            {
                el = XmlUtil.AppendNode(node, flTagName);
                XmlUtil.setAttrValue(el, "ИННФЛ", inn);
                // Without fio, the individual element carries only ИННФЛ.
                if (fio != null)
                {
                    XmlElement f = XmlUtil.AppendNode(el, "ФИО");
                    XmlUtil.setAttrValue(f, "Фамилия", fio.lastName);
                    XmlUtil.setAttrValue(f, "Имя", fio.firstName);
                    if (!string.IsNullOrEmpty(fio.middleName)) XmlUtil.setAttrValue(f, "Отчество", fio.middleName);
                }
            }
            // The new element is returned so callers can append children such as the address into
            // it.
            return el;
        }
    }
}
