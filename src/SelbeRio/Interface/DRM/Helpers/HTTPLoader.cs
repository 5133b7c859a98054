using System.Collections;
using UnityEngine;

namespace SelbeRio.Interface.DRM.Helpers 
{
	/// <summary>
	/// Fetches a URL in a coroutine and reports the answer
	/// </summary>
	public class HTTPLoader 
	{
		public class HTTPResult 
		{
			/// <summary>
			/// Null or empty on success
			/// </summary>
			public string error;
			public string content;
		}

		public delegate void LoadCompleteDelegate(HTTPLoader target, HTTPResult result);

		public event LoadCompleteDelegate LoadComplete;

		private string url;

		public HTTPLoader(string url)
		{
			this.url = url;
		}

		public IEnumerator load()
		{
			WWW www = new WWW(url);
			yield return www;
			HTTPResult result = new HTTPResult();
			result.error = www.error;
			if(string.IsNullOrEmpty(www.error))
			{
				result.content = www.text;
			}
			if(LoadComplete != null)
			{
				LoadComplete(this, result);
			}
		}
	}
}
