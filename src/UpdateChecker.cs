/*
 * Compares the running version with a version text fetched from a remote address and keeps the
 * result in a state field. CheckForUpdates runs synchronously, and CheckForUpdatesAsync queues it
 * on the thread pool. A check moves the state from Unknown to Checking, then to Newer, Same or
 * Error. Afterwards, handlers added through AddChangedHandler are called with this instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;

sealed class UpdateChecker
{

	string localVersionText;
	string remoteTargetUri;
	Action<UpdateChecker> StateChanged;
	TrialState state;
	string remoteVersion;
	string updateUrl;

	public UpdateChecker(string target)
		: this(null, target)
	{
	}

	/// <summary>
	/// A null version falls back to the four-part version of the executing assembly. A blank
	/// version or a blank target throws.
	/// </summary>
	public UpdateChecker(string version, string target)
	{

		if (target == null || target.Trim().Length == 0)
		{
			throw new ArgumentNullException(ParameterNames.RemoteAddress);
		}
		this.remoteTargetUri = target;

		if (version == null)
		{
			version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}

		if (version.Trim().Length == 0)
		{
			throw new ArgumentNullException(ParameterNames.CurrentVersion);
		}

		this.localVersionText = version;

		this.SetState(TrialState.Unknown);
	}

	/// <summary>
	/// バージョンチェックを実行する。
	/// </summary>
	/// <remarks>
	/// 完了時には、登録された変更通知ハンドラを呼び出す。
	/// <para>
	/// 通信に時間がかかることがあるため、必要に応じて本メソッドを個別のスレッドで実行すること。
	/// </para>
	/// </remarks>
	public TrialState CheckForUpdates()
	{
		// While a check is running, another call skips the download but still notifies the
		// handlers and returns Checking.
		if (this.GetStatus() != TrialState.Checking)
		{
			this.SetState(TrialState.Checking);

			try
			{
				using (var wc = new WebClient())
				{
					// With a null proxy the request goes out directly, without any configured
					// proxy.
					wc.Proxy = null;

					string state;
					state = wc.DownloadString(this.remoteTargetUri).Trim();
					//注)先頭に謎の文字列が入り込むことがある
					while (state.Length > 0 && (state[0] > '9' || state[0] < '0'))
					{
						state = state.Remove(0, 1);
					}

					// The expected form is a version, a space, then an update address; any further
					// parts are ignored.
					var i = state.Split(' ');
					if (i.Length > 1)
					{
						this.SetUpdateUrl(i[1]);
					}

					state = i[0];

					var rvs = state.Split('.');
					var lvs = this.localVersionText.Split('.');

					for (var l = 0; l < rvs.Length && l < lvs.Length; l++)
					{
						var rv = int.Parse(rvs[l]);
						var lv = int.Parse(lvs[l]);
						if (rv > lv)
						{
							this.SetState(TrialState.Newer);
							this.SetLatestVersion(state);
							break;
						}
						else if (rv < lv)
						{
							// 現在のバージョンの方が最新であることはおかしいが、Upの必要はない。
							break;
						}
					}
					// Equal, shorter or lower remote versions all end as Same, and
					// GetLatestVersion keeps its earlier value.
					if (this.GetStatus() != TrialState.Newer)
					{
						this.SetState(TrialState.Same);
					}
				}
			}
			catch
			{
				// Any failure, including network errors and non-numeric parts, sets Error.
				this.SetState(TrialState.Error);
			}
		}
		if (this.StateChanged != null)
		{
			this.StateChanged(this);
		}
		return this.GetStatus();
	}

	/// <summary>
	/// 現在のバージョンチェック状態を取得する。
	/// </summary>
	public TrialState GetStatus()
	{
		return this.state;
	}

	void SetState(TrialState value)
	{
		this.state = value;
	}

	public string GetLatestVersion()
	{
		return this.remoteVersion;
	}

	void SetLatestVersion(string value)
	{
		this.remoteVersion = value;
	}

	public string GetUpdateUrl()
	{
		return this.updateUrl;
	}

	void SetUpdateUrl(string value)
	{
		this.updateUrl = value;
	}

	/// <summary>
	/// Synchronized locks this instance, so concurrent add and remove calls cannot lose handlers.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangedHandler(Action<UpdateChecker> value)
	{
		this.StateChanged = (Action<UpdateChecker>)Delegate.Combine(this.StateChanged, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangedHandler(Action<UpdateChecker> value)
	{
		this.StateChanged = (Action<UpdateChecker>)Delegate.Remove(this.StateChanged, value);
	}

	/// <summary>
	/// 非同期に最新のバージョンチェックを実行する要求を行う。
	/// </summary>
	/// <remarks>
	/// 取得結果は変更通知ハンドラが呼び出されたときに GetStatus メソッドから取得できる。
	/// <para>バージョンチェック中は Checking ステートとなり、完了したとき初めて変化する。</para>
	/// </remarks>
	public void CheckForUpdatesAsync()
	{
		// Results come back through the changed handlers, which run on the pool thread.
		System.Threading.ThreadPool.QueueUserWorkItem(this.CheckVersionProc);
	}

	void CheckVersionProc(object state)
	{
		var ignoreValue = this.CheckForUpdates();
	}

}
