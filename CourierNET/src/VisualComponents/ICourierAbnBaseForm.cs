using Courier.NET.DB;
using Courier.NET.engine;
using System;
using Courier.NET.VisualComponents;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Интерфейс должны унаследовать все формы для визуального отображения документов
    /// </summary>
    public interface ICourierAbnBaseForm
    {
        /// <summary>
        /// Движок, реализующий функционал системы
        /// </summary>
        CourierEngine Engine { get; set; }

        /// <summary>
        /// Инициализация курьерской формы, присвоение ей документа
        /// </summary>
        /// <param name="engine"></param>
        /// <returns></returns>
        void init(CourierEngine engine);

        /// <summary>
        /// Открыть в режиме редактирования
        /// </summary>
        /// <returns></returns>
        bool edit(CourierAbonent abn);

        /// <summary>
        /// Тип абонента
        /// </summary>
        String AbnType { get; set; }

    }
}
