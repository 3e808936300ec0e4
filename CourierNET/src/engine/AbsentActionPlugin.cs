using MelveLin.engine;
using MelveLin.util;
using System.Runtime.Serialization.Formatters.Binary;
using MelveLin.GUI;
using Courier.NET.DB;
using System.Data.Common;

namespace Courier.NET.engine
{
	/// <summary>
	/// Плагин, соответствует любому еще не включенному в конфигурацию действию
	/// </summary>
	public class AbsentActionPlugin : IActionPluginExt

	{
		/// <summary>
		/// Always returns false, so an action not yet in the configuration never runs.
		/// </summary>
		public bool execute(GenericArmEngine engine, string parameter)
		{
			return false;
		}

        /// <summary>
        /// Never available, in any mode.
        /// </summary>
        public bool isAvailableInCurrentMode()
        {
           return false;
        }
    }        
}
