using MelveLin.util;
using MelveLin.GUI;
using MelveLin.engine;
using Courier.NET.GUI;
using Courier.NET.DB;
using System.Data.Common;

namespace Courier.NET.engine
{
    /// <summary>
    /// Файл конфигурации Courier.xml, тэг Actions.
    /// </summary>
    public class CourierActions : GenericArmActions
    {
		/// <summary>
		/// Ссылка на объект движка (singleton)
		/// </summary>
		public new CourierEngine Engine
		{
			get
			{
				return (CourierEngine)engine;
			}
		}

        public CourierActions(CourierEngine engine)
        {
			this.engine = engine;
        }

        public void updateGUI()
        {
            Engine.getGUI().GUIControls.updateActionState();
        }

        /// <summary>
        /// Переопределяет метод базового класса - создает экземпляр "пустого" действия, специфичного для данного проекта
        /// </summary>
        protected override GenericArmAction createAction()
        {
            return new CourierAction(this);
        }
    }
}
