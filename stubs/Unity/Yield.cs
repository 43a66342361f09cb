// Stand-in for Unity's coroutine yields and its WWW web requests (UnityEngine): not Unity itself.
// The yields are read by UnityEngine.StandIn.Engine; WWW runs real HTTP through HttpClient, which
// honours the HTTP proxy setting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal bool endOfFrame;
		internal int lastframe = -1;
		internal double resumeAt;
		internal Func<bool> wait;

		internal bool Ready()
		{
			return Engine.time >= resumeAt - 1e-6 && (wait == null || wait());
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset()
		{
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;

		public bool isDone { get { return done; } }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		/// <summary>
		/// The encoding is ignored here, whereas Unity encodes the value with it.
		/// </summary>
		public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	/// <summary>A web request that starts at once; reading isDone waits for the answer, so game time
	/// does not move on while the request is out.</summary>
	public sealed class WWW : IDisposable
	{
		readonly Task<(byte[] body, string error)> request;
		byte[] body;
		string err;
		bool finished;

		public WWW(string url) : this(url, (WWWForm)null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			request = Send(url, form);
		}

		static async Task<(byte[], string)> Send(string url, WWWForm form)
		{
			try
			{
				// The ten-second timeout belongs to this stub; when it runs out, the catch below
				// gives an error text and an empty body.
				using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				{
					HttpResponseMessage res = form == null
						? await client.GetAsync(url).ConfigureAwait(false)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
					byte[] data = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return (data, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				return (new byte[0], e.GetBaseException().Message);
			}
		}

		void Finish()
		{
			if (finished) return;
			(body, err) = request.GetAwaiter().GetResult();
			finished = true;
		}

		public bool isDone
		{
			get
			{
				Finish();
				return true;
			}
		}

		public string error
		{
			get
			{
				Finish();
				return err;
			}
		}

		public byte[] bytes
		{
			get
			{
				Finish();
				return body;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void Dispose()
		{
		}
	}
}
