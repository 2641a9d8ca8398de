// Stand-in for Voxel Busters Native Plugins' Sharing (the mail composer).
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eShareResult
	{
		SENT
	}

	public class MailShareComposer
	{
		public string Subject { get; set; }
		public string Body { get; set; }
		public string[] ToRecipients { get; set; }
	}

	public class Sharing
	{
		public delegate void SharingCompletion(eShareResult _result);

		public bool IsMailServiceAvailable()
		{
			return true;
		}

		// Prints the mail and reports it sent.
		public void ShowView(MailShareComposer _shareView, SharingCompletion _onCompletion)
		{
			string to = _shareView.ToRecipients != null ? string.Join(", ", _shareView.ToRecipients) : "";
			Debug.Log("Mail to: " + to);
			Debug.Log("Mail subject: " + _shareView.Subject);
			Debug.Log("Mail body: " + _shareView.Body);
			if (_onCompletion != null)
				_onCompletion(eShareResult.SENT);
		}
	}
}
