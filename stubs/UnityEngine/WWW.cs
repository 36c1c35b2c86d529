// Stand-in for the Unity engine (3.x API): WWW, web requests answered by the servers registered with EngineHost.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A web request. It is answered at the start of the next frame by the handler registered for its
	/// address (EngineHost.RegisterServer); until then isDone is false.
	/// </summary>
	public sealed class WWW
	{
		private string mUrl;
		private WWWForm mForm;
		private bool mIsDone;
		private string mText = string.Empty;
		private string mError;

		/// <summary>
		/// A POST of the form's fields to the url.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			mUrl = url;
			mForm = form;
			EngineHost.QueueRequest(this);
		}

		public bool isDone
		{
			get { return mIsDone; }
		}

		/// <summary>
		/// Null on success, else what went wrong.
		/// </summary>
		public string error
		{
			get { return mError; }
		}

		/// <summary>
		/// The reply's body; empty until done or after an error.
		/// </summary>
		public string text
		{
			get { return mText; }
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Asks the handler of the address: its reply becomes the text, an exception it throws the
		/// error. An address without handler fails as an unreachable host does.
		/// </summary>
		internal void Answer()
		{
			EngineHost.WebHandler handler = EngineHost.FindServer(mUrl);
			if (handler == null)
			{
				mError = "Could not resolve host";
			}
			else
			{
				try
				{
					mText = handler(mUrl, mForm);
				}
				catch (Exception e)
				{
					mError = e.Message;
				}
			}
			mIsDone = true;
		}
	}
}
