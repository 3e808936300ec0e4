namespace MelveLin.transport
{
    /// <summary>
    /// Участник обмена в описании транспортного контейнера: идентификатор субъекта и его тип
    /// ("абонент", "спецоператор", "УчастникСверки" ...)
    /// </summary>
    public class UniFormatAbonent
    {
        public string subjectIdentifier = "";
        public string subjectType = "";

        public UniFormatAbonent()
        {
        }

        public UniFormatAbonent(string subjectIdentifier, string subjectType)
        {
            this.subjectIdentifier = subjectIdentifier;
            this.subjectType = subjectType;
        }
    }
}
