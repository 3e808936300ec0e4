using System.Security.Cryptography.X509Certificates;
using Courier.NET.DB;
using System.Windows.Forms;

namespace Courier.NET
{
    /// <summary>
    /// Вызывается при загрузке списка сертификатов в "Список абонентов"
    /// </summary>
    /// <param name="listItem">ListViewItem для данного сертификата, если надо добавиь ошибку с сертификатом</param>
    /// <param name="cert">Подробности о сертификате из курьерской БД</param>
    /// <param name="x509Cert">Загруженный в память сертификат</param>
    /// <returns>False - отменить</returns>
    public delegate bool LoadCertHandler(System.Windows.Forms.ListViewItem listItem, CourierCert cert, X509Certificate2 x509Cert);
}
