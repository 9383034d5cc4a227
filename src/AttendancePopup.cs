/*
 * Grants a daily login reward and shows the five-day attendance strip. Show compares today's date
 * from TimeManager with the saved last-played date. On a later day it pays gems from REWARD,
 * updates the login streak and the attendance count, then opens the popup and marks the claimed
 * days.
 */
using UnityEngine;
 
public class AttendancePopup : BasePopup {
    public static AttendancePopup Instance { get; private set; }
    public static int CurrentDate;
    
    public static int[] REWARD = {
	    1, 3, 5, 8, 20
    };

    public Transform tmItems;
    
    private UIAttendanceItem[] items;

    protected override void Awake() {
        base.Awake();
        
        Instance = this;

        items = tmItems.GetComponentsInChildren<UIAttendanceItem>();
    }

    protected override void Start() {
        base.Start();

        gameObject.SetActive(Visible);
    }
    
    public void Show(bool check) {
        CurrentDate = TimeManager.GetDate(TimeManager.CurrentTime, true);

        bool newDate = false;
        // This runs at most once per date, because LastPlayedDate is set to CurrentDate below.
        if (UserData.Current.LastPlayedDate < CurrentDate) {
            // After the fifth reward the cycle restarts, which keeps the index inside REWARD: a
            // count of 5 becomes 0 and pays REWARD[0] = 1 gem.
            if (UserData.Current.AttendanceCount == 5) {
                UserData.Current.AttendanceCount = 0;
            }
            UserData.Current.Gem += REWARD[UserData.Current.AttendanceCount];

            // A gap of exactly one day extends the streak; any larger gap restarts it at 1.
            if (CurrentDate - UserData.Current.LastPlayedDate == 1) {
                UserData.Current.ContinuousLogin.Value++;
            } else {
                UserData.Current.ContinuousLogin.Value = 1;
            }

            UserData.Current.AttendanceCount++;
            UserData.Current.LastPlayedDate = CurrentDate;

            newDate = true;
        }

        // With check true the popup opens only on a new day; with check false it always opens.
        if (newDate || check == false) {
            Show();

            for (int i = 0; i < items.Length; i++) {
                // Days before AttendanceCount are marked as claimed, so a count of 3 marks items 0
                // to 2.
                items[i].Init(i, i < UserData.Current.AttendanceCount);
            }
        }
    }
}
