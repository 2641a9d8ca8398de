// Stand-in for Voxel Busters Native Plugins' UI (device alert dialogs).
// A dialog is printed and stays open until the host presses one of its buttons (UI.Press);
// a newer dialog lies on top of an older one.
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class UI
	{
		public delegate void AlertDialogCompletion(string _buttonPressed);

		public class AlertDialog
		{
			public string Title { get; internal set; }
			public string Message { get; internal set; }
			public string[] Buttons { get; internal set; }
			internal AlertDialogCompletion Completion;
		}

		static List<AlertDialog> _open = new List<AlertDialog>();

		// For the host: the dialog on top, or null when none is open.
		public static AlertDialog OpenDialog
		{
			get { return _open.Count > 0 ? _open[_open.Count - 1] : null; }
		}

		// For the host: presses button n (1-based) of the open dialog, closes it and calls back
		// with that button's text.
		public static void Press(int n)
		{
			AlertDialog dialog = OpenDialog;
			if (dialog == null || n < 1 || n > dialog.Buttons.Length)
			{
				Debug.LogWarning("Dialog: no button " + n);
				return;
			}
			_open.Remove(dialog);
			string button = dialog.Buttons[n - 1];
			Debug.Log("Dialog: pressed [" + n + "] " + button);
			if (dialog.Completion != null)
				dialog.Completion(button);
		}

		// For the host: closes every dialog without calling back.
		public static void Reset()
		{
			_open.Clear();
		}

		public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
		{
			ShowAlertDialogWithMultipleButtons(_title, _message, new string[] { _button }, _onCompletion);
		}

		public void ShowAlertDialogWithMultipleButtons(string _title, string _message, string[] _buttons, AlertDialogCompletion _onCompletion)
		{
			AlertDialog dialog = new AlertDialog();
			dialog.Title = _title;
			dialog.Message = _message;
			dialog.Buttons = (string[])_buttons.Clone();
			dialog.Completion = _onCompletion;
			_open.Add(dialog);

			Debug.Log("Dialog: " + _title);
			Debug.Log("Dialog: " + _message);
			for (int i = 0; i < _buttons.Length; i++)
				Debug.Log("Dialog: [" + (i + 1) + "] " + _buttons[i]);
		}
	}
}
