// Stand-in for the Unity engine: WWW and WWWForm, real HTTP (form POST or GET) on a background task.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		string textValue, errorValue;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			task = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = form == null ? await client.GetAsync(url)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
					{
						string body = await response.Content.ReadAsStringAsync();
						lock (this)
						{
							textValue = body;
							if (!response.IsSuccessStatusCode)
								errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
				{
					lock (this)
						errorValue = e.Message;
				}
			});
		}

		internal bool isDone { get { return task.IsCompleted; } }

		public string text { get { lock (this) return isDone ? textValue ?? "" : ""; } }

		public string error { get { lock (this) return isDone ? errorValue : null; } }

		internal override bool keepWaiting { get { return !isDone; } }
	}
}
