// Stand-in for Kender.uGUI.ComboBox (third-party uGUI drop-down): keeps the selected item index.
using UnityEngine;

namespace Kender.uGUI
{
	public class ComboBox : MonoBehaviour
	{
		public int SelectedIndex;
	}
}
