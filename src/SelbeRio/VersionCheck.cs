using System.Collections;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio
{
	namespace Interface
	{
		namespace Standalone
		{
			/// <summary>
			/// Check the current version of the standalone software
			/// </summary>
			public class VersionCheck
			{
				/// <summary>
				/// Event handler for when the version check is complete
				/// </summary>
				public UnityAction<VersionCheckState> VersionCheckComplete;

				/// <summary>
				/// Base URL of version
				/// </summary>
				private const string VERSION_URL_BASE = "http://publisher.example/VERSIONS/";

				/// <summary>
				/// Current state of the version check singleton
				/// </summary>
				private static VersionCheckState currentState = VersionCheckState.START;

				/// <summary>
				/// Property for state getter
				/// </summary>
				public static VersionCheckState State
				{
					get
					{
						return currentState;
					}
				}

				/// <summary>
				/// Is the version check done?
				/// </summary>
				private bool m_IsDone;

				/// <summary>
				/// A mutex object for thread synchronization
				/// </summary>
				private object m_Handle = new object();

				/// <summary>
				/// The name of the version file on the server
				/// </summary>
				private string VersionFileName;
				public static string updateURL;

				/// <summary>
				/// The current running standalone version
				/// </summary>
				private System.Version currentStandaloneVersion;

				/// <summary>
				/// Initializes a new instance of the <see cref="SelbeRio.Interface.Standalone.VersionCheck"/> class.
				/// This will also setup a new thread for downloading the current version file from server.
				/// </summary>
				/// <param name="currentVersion">Current version of standalone.</param>
				/// <param name="nameOnServer">Name on server of version file.</param>
				/// <param name="parent">Parent MonoBehaviour object that is requesting the version check.</param>
				public VersionCheck (System.Version currentVersion, string nameOnServer, MonoBehaviour parent)
				{
					currentStandaloneVersion = currentVersion;
					VersionFileName = nameOnServer;

					//setup threads
					Thread versionCheckTask = new Thread (doCheckVersion);
					// The download runs on a worker thread, so the request does not block the
					// frame for up to its 4 s timeout. The result comes back through IsDone.
					// StartCoroutine runs WaitFor up to its first yield before returning, so it
					// starts before the worker: a quick answer is not read before the caller has
					// assigned VersionCheckComplete, right after construction.
					parent.StartCoroutine (WaitFor ());
					versionCheckTask.Start ();
				}

				/// <summary>
				/// Property for version checker state
				/// </summary>
				/// <value><c>true</c> if is done; otherwise, <c>false</c>.</value>
				public bool IsDone
				{
					get
					{
						// IsDone is the only value guarded by the lock. The worker sets it last,
						// after currentState, so the main thread reads a finished state once it
						// sees true.
						lock (m_Handle)
						{
							return m_IsDone;
						}
					}
					set
					{
						lock (m_Handle)
						{
							m_IsDone = value;
						}
					}
				}

				/// <summary>
				/// Determines if all done and calls the final event callback
				/// </summary>
				/// <returns><c>true</c>, if event handler was dispatched, <c>false</c> otherwise.</returns>
				public bool Update()
				{
					if (IsDone)
					{
						if (VersionCheckComplete != null)
						{
							// The callback fires once, because returning true ends the WaitFor
							// loop.
							VersionCheckComplete(State);
						}
						return true;
					}
					return false;
				}

				/// <summary>
				/// Waits for end frame and calls Update function
				/// </summary>
				/// <returns>.</returns>
				private IEnumerator WaitFor()
				{
					while (!Update())
					{
						yield return new WaitForEndOfFrame();
					}

				}

				/// <summary>
				/// Do a version check and sets the currentState object
				/// </summary>
				private void doCheckVersion()
				{
					// currentState is static, so all VersionCheck instances share one state.
					currentState = VersionCheckState.CHECKING;
					try
					{
						//get remote version
						string htmlCode = GetHtmlFromUrl(VERSION_URL_BASE + VersionFileName);
						if (string.IsNullOrEmpty(htmlCode))
						{
							currentState = VersionCheckState.ERROR;
						}
						else
						{
							//parse into version
							System.Version remoteVersion = new System.Version(htmlCode.Trim());

							//Compare
							var result = currentStandaloneVersion.CompareTo(remoteVersion);
							if (result < 0)
							{
								//newer
								currentState = VersionCheckState.NEWER_ON_SERVER;

							}
							else
							{
								//older or the same
								currentState = VersionCheckState.OK;

							}
						}

					}
					catch
					{
						currentState = VersionCheckState.ERROR;

					}

					IsDone = true;
				}

				/// <summary>
				/// Gets the html text from a URL
				/// </summary>
				/// <returns>The html from URL.</returns>
				/// <param name="resource">Resource.</param>
				private string GetHtmlFromUrl(string resource)
				{
					string htmlCode = string.Empty;
					HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(resource);
					// Timeout is in milliseconds, so 4000 means 4 s.
					req.Timeout = 4000;

					try
					{
						using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
						{
							bool isSuccess = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
							if (isSuccess)
							{
								using (System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream()))
								{
									// At most 80 characters are read, and only those read are
									// appended to the result.
									char[] cs = new char[80]; //max size of version number
									System.Array.Resize(ref cs, sr.Read(cs, 0, cs.Length));

									foreach (char ch in cs)
									{
										htmlCode += ch;
									}
								}
							}
						}
					}
					catch
					{
						// Network errors and non-2xx responses both give an empty string, which
						// doCheckVersion maps to ERROR.
						return string.Empty;
					}

					return htmlCode;
				}
			}
		}
	}
}
