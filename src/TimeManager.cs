using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 시간 매니저
/// </summary>
public class TimeManager : SSingleton<TimeManager>
{
    public delegate void EventHandler(long time);

    public enum TimeFormat
	{
		HM, HMS, MS, Date, DateTime, Cooltime
	}

    /// <summary>
    /// Both intervals are in seconds, the same unit as CurrentTime.
    /// </summary>
    public static int BonusInterval = 1000000; // 100만 초
    public static int EventInterval = 1000000; // 100만 초

	public string timeServer = "http://time-server.example";

	public bool IsSynced { get; private set; }
	/// <summary> 1초마다 계속해서 호출되는 핸들러 </summary>
    private event EventHandler Timer;
	/// <summary> 타임서버와 처음 동기화되었을 때 한 번 호출되는 핸들러</summary>
	private event EventHandler afterSync;
    /// <summary> 타임서버와 동기화될 때마다 호출되는 핸들러</summary>
    private event EventHandler afterEverySync;

    /// <summary> 1초마다 호출될 타이머함수를 저장한다. </summary>
	public void AddTimerHandler(EventHandler timer)
	{
		if(timer != null)
			Timer += timer;
	}

    /// <summary> 저장된 타이머함수를 지운다. </summary>
	public void RemoveTimerHandler(EventHandler timer)
	{
		if(timer != null)
			Timer -= timer;
	}

    /// <summary> 서버와 처음 동기화된 후 한 번 호출될 핸들러. 이미 동기화되었으면 바로 호출한다. </summary>
	public void AfterSync(EventHandler sync)
	{
		if (IsSynced)
			sync(CurrentTime);
		else
			afterSync += sync;
	}

    /// <summary> 서버와 동기화될 때마다 호출될 핸들러. 이미 동기화되었으면 바로 한 번 호출한다. </summary>
    public void AfterEverySync(EventHandler sync)
    {
        afterEverySync += sync;

        if (IsSynced)
            sync(CurrentTime);
    }

    /// <summary> 저장된 AfterEverySync 타이머 핸들러를 삭제한다. </summary>
    public void RemoveAfterEverySync(EventHandler sync)
    {
        afterEverySync -= sync;
    }

    public static long CurrentTime { get; private set; }
    
    /// <summary> 앱 정지시각, 앱 시작시 UserDataManager.LastPlayedTime에서 가져온다. </summary>
    public static long PausedTime { get; private set; }

    /// <summary> 보너스 지급 조건 체크 </summary>
    public static bool IsBonus
    {
        get {
            // True once BonusInterval seconds have passed; the >= comparison differs from
            // IsEvent's >.
            return CurrentTime - UserDataManager.BonusTime >= BonusInterval;
		}
    }

    /// <summary> 설문조사 지급 조건 체크 </summary>
    public static bool IsEvent
    {
        get {
            return CurrentTime - UserDataManager.EventTime > EventInterval;
        }
    }

	private float delay;
	public float UnderSecond { get { return delay; } }

	private void Awake()
	{
		IsSynced = false;
        // Until the first sync, the clock resumes from the last saved time, not the device clock.
        PausedTime = CurrentTime = UserDataManager.LastPlayedTime;
	}

	private void Update()
	{
		// Leftover fraction is kept, so sub-second time carries between ticks instead of being
		// lost.
		delay += Time.deltaTime;

		// 타이머가 1초를 넘어갔을 때
		if (delay >= 1f)
		{
			// Counts at most one second per frame; a long frame makes the clock trail behind until
			// delay catches up.
			CurrentTime ++;
			UserDataManager.LastPlayedTime = CurrentTime;
			delay -= 1f;

			if (Timer != null)
				Timer(CurrentTime);

			UserDataManager.PlayTime ++;
		}
	}

	public void OnApplicationPause(bool paused)
	{
		if (paused)
			PausedTime = CurrentTime;
		else
			SyncTime();
	}

    /// <summary> 타임 서버에 접속한다. </summary>
    public void SyncTime()
	{
		StartCoroutine(Sync());
	}

    /// <summary> 서버 연결 결과 파싱 후 데이터 저장 </summary>
	private IEnumerator Sync()
	{
        // 타임 서버에 연결
		using WWW www = new WWW(timeServer);
		yield return www;

        // 숫자로 변환되지 않으면 종료
        long time;
		// A failed request or a non-numeric response keeps the local clock and leaves IsSynced
		// unchanged.
		if (!long.TryParse(www.text, out time))
            yield break;

        // CurrentTime 갱신
        CurrentTime = time;

        // IsSynced 값에 따라 적합한 핸들러 호출
        if (!IsSynced)
        {
            IsSynced = true;

			if (afterSync != null)
			{
				afterSync(CurrentTime);
				// Cleared after firing so one-time handlers never run on later syncs.
				afterSync = null; // 한 번 나가면 onSync 싹 날림
			}
        }
			
		if (afterEverySync != null)
			afterEverySync(CurrentTime);

		// Zero means never set: the bonus becomes due at once, since CurrentTime - BonusTime
		// equals BonusInterval.
		if (UserDataManager.BonusTime == 0)
			UserDataManager.BonusTime = CurrentTime - BonusInterval;

        if (UserDataManager.EventTime == 0)
            UserDataManager.EventTime = CurrentTime - EventInterval / 3;

		UserDataManager.LastPlayedTime = CurrentTime;

		Debug.Log(www.text);
	}

    /// <summary> 핸들러를 모두 삭제한다. </summary>
	public static void Clear()
	{
		SSingleton<TimeManager>.Instance.afterSync = null;
		SSingleton<TimeManager>.Instance.afterEverySync = null;
		SSingleton<TimeManager>.Instance.Timer = null;
	}

	public static int GetHour(long time)
	{
		return (int)(time / 3600);
	}

	/// <summary>
	/// over가 true면 분을 전체적으로 나타냄
	/// false면 시 단위로 시분이 나옴
	/// </summary>
	/// <returns>The minute.</returns>
	public static int GetMinute(long time, bool over = false)
	{
		if (over)
			return (int)(time / 60);

		// Minutes within the hour, e.g. 3725 seconds gives 2; with over, 62.
		return (int)(time / 60 % 60);
	}

	public static int GetSecond(long time)
	{
		// Casts to int before the modulo; values beyond int range wrap first.
		return (int)time % 60;
	}

	public static string CurrentTimeString()
	{
        return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
	}

	public static string ToString(long time)
	{
		return ToString(time, TimeFormat.DateTime, false);
	}

	public static string ToString(long time, TimeFormat type)
	{
		return ToString(time, type, false);
	}

	public static string ToString(long time, TimeFormat type, bool local)
	{

		switch (type)
		{
			case TimeFormat.HM:
			    return string.Format("{0:00}:{1:00}", GetHour(time), GetMinute(time));
			    
			case TimeFormat.HMS:
			    return string.Format("{0:00}:{1:00}:{2:00}", GetHour(time), GetMinute(time), GetSecond(time));
			    
            case TimeFormat.Date:
                {
                    // Treats time as Unix seconds: one second is 10,000,000 ticks.
                    DateTime DT = new DateTime(new DateTime(1970, 1, 1).Ticks + time * TimeSpan.TicksPerSecond);

                    if (local == true)
                        DT = DT.ToLocalTime();

                    return DT.ToString("yyyy-MM-dd");
                }
            
            case TimeFormat.DateTime:
                {
                    DateTime DT = new DateTime(new DateTime(1970, 1, 1).Ticks + time * TimeSpan.TicksPerSecond);

                    if (local == true)
                        DT = DT.ToLocalTime();

                    return DT.ToString("yyyy-MM-dd HH:mm:ss");
                }

			case TimeFormat.MS:
                return string.Format("{0:00}:{1:00}", GetMinute(time), GetSecond(time));
		}
		return time.ToString();
	}

	public static string ToString(float time, TimeFormat type)
	{
		switch (type)
		{
			case TimeFormat.Cooltime:
				// Truncates to whole seconds for the h, m and s parts; the under-a-minute branch
				// uses the raw float.
				long t = (long)time;
				int h = GetHour(t);
				int m = GetMinute(t);
				int s = GetSecond(t);

				if (h > 0)
				{
				    return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
				}
				else
				{
					if (m > 0)
					{
					    return string.Format("{0:00}:{1:00}", m, s);
					}
					else
					{
						if (s > 0)
						{
						    // Under a minute: N0 shows whole seconds and, at 0 or below, N1 keeps
						    // one decimal, e.g. 0.4 shows "0.4".
						    return time.ToString("N0");
						}
						else
						{
						    return time.ToString("N1");
						}
					}
				}
				
            case TimeFormat.MS:
                {
                    // Rounds up so a remaining 59.2 s shows 1:00, never 0:00 while time is left.
                    return string.Format("{0}:{1:00}", GetMinute(Mathf.CeilToInt(time)), GetSecond(Mathf.CeilToInt(time)));
                }

            case TimeFormat.HMS:
                {
                    return string.Format("{0:00}:{1:00}:{2:00}", GetHour(Mathf.CeilToInt(time)), GetMinute(Mathf.CeilToInt(time)), GetSecond(Mathf.CeilToInt(time)));
                }       
				
		}
		return time.ToString();
	}

        public static int GetDate(long time, bool local)
        {
            DateTime DT = new DateTime(new DateTime(1970, 1, 1).Ticks + time * TimeSpan.TicksPerSecond);

            if (local == true)
                DT = DT.ToLocalTime();

            // Returns a date number, e.g. 2020-03-05 gives 20200305.
            return int.Parse(DT.ToString("yyyyMMdd"));
        }

        public static long GetDaySeconds(long time, bool local)
        {
            DateTime DT = new DateTime(new DateTime(1970, 1, 1).Ticks + time * TimeSpan.TicksPerSecond);

            if (local == true)
                DT = DT.ToLocalTime();

            // Seconds since that day's midnight, e.g. 01:02:03 gives 3723.
            return (long)DT.TimeOfDay.TotalSeconds;
        }

        public static int Now
        {
            get
            {
                DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Current Unix seconds from the device UTC clock, not the synced CurrentTime.
                return (int)(DateTime.UtcNow - epochStart).TotalSeconds;
            }
        }

        public static int Today
        {
            get
            {
                DateTime dt = System.DateTime.Now;

                // Same yyyyMMdd number as GetDate, but from the device local clock.
                return (dt.Year * 10000 + dt.Month * 100 + dt.Day);
            }
        }
    }
