/*
 * Saves and restores the layout of document lists as a Base64 string holding a
 * BinaryFormatter-serialized list of views. saveState merges the current views with those from an
 * earlier saved state, so views that are absent now keep their saved settings. loadState applies
 * sort and column settings from such a string to the views already configured, trying a name
 * prefixed with the local organization's type before the plain name. The engine passed to the
 * constructor supplies that type, and createDocListView makes each new view point back to this
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Courier.NET.engine
{
    // Класс представляет сожержимое файла конфигурации listviews
    public class CourierDocListViews : GenericArmDocListViews
    {
        protected CourierEngine engine;

        /// <summary>
        /// Ссылка на объект движка (singleton)
        /// </summary>
        public CourierEngine Engine
        {
            get
            {
                return engine;
            }
        }
        
        public CourierDocListViews(CourierEngine engine)
        {
			this.engine = engine;    
        }

        /// <summary>
        /// Переопределяет метод базового класса - создает экземпляр "пустого" объекта списка документов,
        /// специфичного для данного проекта
        /// </summary>
        protected override GenericArmDocListView createDocListView()
        {
            return new CourierDocListView(this);
        }

        public void updateGUI()
        {
        }

        //Переопределяем метод, чтобы добавить префикс в имя таблицы
        public override string saveState(string previousState)
        {
            List<GenericArmDocListView> previousListviews = new List<GenericArmDocListView>();
            // If the earlier state is null or not Base64, or fails to deserialize, the exception
            // is swallowed and the empty list is kept, so saving still goes on with the current
            // views.
            try
            {
                MemoryStream mem = new MemoryStream(Convert.FromBase64String(previousState));
                BinaryFormatter formatter = new BinaryFormatter();
                previousListviews = formatter.Deserialize(mem) as List<GenericArmDocListView>;
            }
            catch
            {

            }

            BinaryFormatter formatterNew = new BinaryFormatter();
            MemoryStream memNew = new MemoryStream();

            List<GenericArmDocListView> listviewsNew = new List<GenericArmDocListView>();

            foreach (GenericArmDocListView view in listviews)
            {
                GenericArmDocListView cln = (GenericArmDocListView)view.Clone();
                cln.name = engine.LocalOrganization.type + "_" + cln.name;
            }

            // Current views go first; earlier saved views are appended only when no current view
            // has the same name. For example, current A and B with saved B and C give A, B, C,
            // with B taken from the current state.
            listviewsNew.AddRange(listviews);
            foreach (GenericArmDocListView view in previousListviews)
            {
                if (listviews.Where(p => p.name == view.name).ToList().Count == 0)
                {
                    listviewsNew.Add(view);
                }
            }

            formatterNew.Serialize(memNew, listviewsNew);
            return Convert.ToBase64String(memNew.ToArray());
        }

        //Переопределяем метод, чтобы добавить префикс в имя таблицы
        public override void loadState(string state)
        {
            // Unlike saveState, a bad state string here is not caught, and the exception reaches
            // the caller.
            MemoryStream mem = new MemoryStream(Convert.FromBase64String(state));
            BinaryFormatter formatter = new BinaryFormatter();
            List<GenericArmDocListView> listviewsRead = formatter.Deserialize(mem) as List<GenericArmDocListView>;
            foreach (GenericArmDocListView view in listviewsRead)
            {
                // For example, with organization type T and saved name Inbox, the key T_Inbox is
                // tried first, then Inbox.
                GenericArmDocListView listview = listviewMap[engine.LocalOrganization.type + "_" + view.name];
                if (listview == null)
                {
                    listview = listviewMap[view.name];
                }
                if (listview != null)
                {
                    // Columns are matched by position, not by name. If the saved view has fewer
                    // columns, the access throws, the columns already copied keep their new
                    // values, and only a warning is logged before the next view.
                    try
                    {
                        listview.SortColumn = view.SortColumn;
                        listview.SortOrderAsc = view.SortOrderAsc;
                        for (int colIndex = 0; colIndex < listview.Columns.Count; colIndex++)
                        {
                            listview.Columns[colIndex].width = view.Columns[colIndex].width;
                            listview.Columns[colIndex].displayIndex = view.Columns[colIndex].displayIndex;
                        }
                    }
                    catch (Exception e)
                    {
                        RennefenLogger.warn("Ошибка подгрузки состояния списка " + view.name + ": " + e.Message);
                    }
                }
            }
        }
    }
}
