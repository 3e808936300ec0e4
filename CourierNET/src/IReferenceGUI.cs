using System;
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;

namespace Courier.NET
{
    /// <summary>
    /// Интерфейс для GUI для выбора реализаций
    /// </summary>
    interface IReferenceGUI
    {
        /// <summary>
        /// Основной движок
        /// </summary>
        CourierEngine Engine { get; set; }

        /// <summary>
        /// Название категории для выбора
        /// </summary>
        String CategoryName { get; set; }

        /// <summary>
        /// Ключ выделенной записи
        /// </summary>
        String SelectedKey { get; set; }

        /// <summary>
        /// Просмотр
        /// </summary>
        void showViewDialog();

        /// <summary>
        /// Выбор элемента по ключу
        /// </summary>
        /// <returns></returns>
        CourierRefEntry showSelectSingleDialog();

        /// <summary>
        /// Выбор элементов по ключам
        /// </summary>
        /// <returns></returns>
        List<CourierRefEntry> showSelectMiltipleDialog();
    }
}
