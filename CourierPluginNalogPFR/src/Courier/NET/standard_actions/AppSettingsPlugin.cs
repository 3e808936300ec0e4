using MelveLin.engine;
using Courier.NET.engine;

namespace Courier.NET.standard_actions
{
	/// <summary>
	/// Работы с настройками приложения
	/// Меню "Пуск" -> "Настройки" -> "Отправка", "Получение и обработка", "Подписи и сертификаты", "Общие"
	/// </summary>
	[PluginAttribute]
	public class AppSettingsPlugin : IActionPlugin
	{
		/// <summary>
		/// Entry point from the generic engine; the engine must be a CourierEngine or the cast
		/// yields null.
		/// </summary>
		public bool execute (GenericArmEngine engine, string parameter) {
			return execute(engine as CourierEngine, parameter);
		}

		public bool execute (CourierEngine engine, string parameter)
		{
            engine.getGUI().selectFolder("SETTINGS");
			return true;
		}
	}
}
