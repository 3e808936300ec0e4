/*
 * Serializer over a stream whose initList override sets listProps to a new empty list.
 */
using System.Collections.Generic;
using System.Windows;
using CommonWpfLib.utils.serial;

namespace WpfFormsLib.classes.nabivalka {
	/// <summary>
	/// сериализатор с пустым списком свойств
	/// </summary>
	public class Serializer2 : Serializer {

		public Serializer2(System.IO.Stream str) : base(str) {
		}


		protected override void initList() {
			listProps = new List<PropInfoExt>();
		}
	}
}
