using MelveLin.engine;

namespace Courier.NET.engine
{
	/// <summary>
	/// "Мои данные пользователя" (тег EDIT_USER): карточка текущего пользователя - то же, что ссылка #cc_edit_user
	/// (CourierEngine.editCurrentUser).
	/// </summary>
	[PluginAttribute]
	public class EditCurrentUserAction : IActionPlugin
	{
		public bool execute(GenericArmEngine engine, string parameter)
		{
			(engine as CourierEngine).editCurrentUser();
			return true;
		}
	}
}
