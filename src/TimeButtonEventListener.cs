using System;
using UnityEngine;

/**
 * 시각화 화면(scene4)에서 날짜 점프를 도와주는 이벤트리스너
 */
public class TimeButtonEventListener : MonoBehaviour {

    //날짜 조절 유형
    private enum DateType { YEAR, MONTH, DAY };

    /// <summary>
    /// These labels are refreshed only by the up and down buttons, so they can lag jumpTime after a
    /// jump.
    /// </summary>
    public UILabel yearLabel, monthLabel, dayLabel; //사용자가 조작할 날짜 레이블
    private DateType selected_time = DateType.DAY; //현재 선택된 날짜뷰
    private bool onDrag; //드래그스크롤 온오프
    private bool onJump; //점프 온 오프
    private float previous_y;
    private float now_y;

    public DateTime jumpTime;

    public GameObject TimeManager, SolarSystem;

    public UISprite year_img, month_img, day_img; //날짜 조절 뷰 스프라이트
    /// <summary>
    /// The bounds are checked before each step. One step can still cross them once, and the next
    /// press clamps it back.
    /// </summary>
    private DateTime upperBound = new DateTime(2039, 12, 31), //최대점프 날짜
        lowerBound = new DateTime(1960, 1, 1); //최소점프 날짜
    public scene5Control controller;

    public GameObject dragScroll;
    public UILabel label;
    public checkNextSE se;
    public TrailReset moonTrail;
    public TrailReset earthTrail;

    //연도 뷰 클릭(단축키)
    public void OnClickYear()
    {
        year_img.spriteName = "bg_select_long_push";
        month_img.spriteName = "bg_select_short";
        day_img.spriteName = "bg_select_short";
        selected_time = DateType.YEAR;
    }

    //월 뷰 클릭(단축키)
    public void OnClickMonth()
    {
        year_img.spriteName = "bg_select_long";
        month_img.spriteName = "bg_select_short_push";
        day_img.spriteName = "bg_select_short";
        selected_time = DateType.MONTH;
    }

    //일 뷰 클릭(단축키)
    public void OnClickDay()
    {
        year_img.spriteName = "bg_select_long";
        month_img.spriteName = "bg_select_short";
        day_img.spriteName = "bg_select_short_push";
        selected_time = DateType.DAY;
    }

    //드래그 스크롤의 온오프
    //원래는 Pressed 샘플처럼 온 오프가 같은 스위치였으나,
    //시각화 화면에서 날짜점프로 유저가 스크롤을 직접 조작할수 없는 시간이 존재
    public void OnClickTimeScroll() //드래그 스크롤 온
    {
        onDrag       = true;
        // This reads touch 0 directly, so it expects at least one active touch when the scroll is
        // pressed.
        previous_y   = Input.GetTouch(0).position.y;
        Debug.Log("onDrag");
    }

    public void onJumpSwitch()
    {
        onJump = true;
        controller.jumpDateUI();
        if (PlayerPrefs.GetString("Language") == "English")
        {
            label.text = "Do you want to go to " + jumpTime.ToString("yyyy / MM / dd");
        }
        else
        {
            label.text = jumpTime.ToString("yyyy / MM / dd") + " 으로 이동하시겠습니까?";
        }
        gameObject.SetActive(true);
    }

    public void offJumpSwitch()
    {
        onJump = false;
        SolarSystem.GetComponent<move>().enabled = true;
        gameObject.SetActive(false);
    }

    public void gotoDate()
    {
        // The jump lands three days before the chosen date, so the simulation runs up to it
        // instead of starting on it.
        jumpTime = jumpTime.AddDays(-3);
        // Dates are passed as yyyyMMdd integers, for example 2011-12-10 becomes 20111210.
        TimeManager.GetComponent<TimeControl>().JumpDate(Convert.ToInt32(jumpTime.ToString("yyyyMMdd")));
        TimeManager.GetComponent<TimeText>().jumpTime(Convert.ToInt32(jumpTime.ToString("yyyyMMdd")));
        // checkNextSE is handed the already shifted date, not the date the user picked.
        TimeManager.GetComponent<checkNextSE>().jumpCheck(jumpTime);
        controller.gotoDate();
        moonTrail.Reset();
        earthTrail.Reset();
        dragScroll.SetActive(false);

        // This runs after the trails are reset and the scroll is hidden, so the jump settles with
        // the new date in place.
        TimeControl.instance.SettingJumpTime();
    }

    //단축 점프버튼 상 up 버튼
    public void OnClickUpBtn()
    {
        // Compare returns 1 only when jumpTime is already past upperBound. In that case it is
        // clamped, shown, and this press is used up.
        if (DateTime.Compare(jumpTime, upperBound) == 1)
        {
            jumpTime = upperBound;
        }
        else if (selected_time == DateType.YEAR)
        {
            // AddYears and AddMonths clamp the day to the length of the target month, for example
            // Jan 31 plus one month gives Feb 28 or 29.
            jumpTime = jumpTime.AddYears(1);
        }
        else if (selected_time == DateType.MONTH)
        {
            jumpTime = jumpTime.AddMonths(1);
        }
        else
        {
            jumpTime = jumpTime.AddDays(1);
        }
        yearLabel.text = jumpTime.ToString("yyyy");
        monthLabel.text = jumpTime.ToString("MM");
        dayLabel.text = jumpTime.ToString("dd");
    }
    //단축 점프버튼 하 down 버튼
    public void OnClickDownBtn()
    {
        // This mirrors the up button. A date already before lowerBound is clamped and shown, and
        // the step is skipped.
        if (DateTime.Compare(jumpTime, lowerBound) == -1)
        {
            jumpTime = lowerBound;
        }
        else if (selected_time == DateType.YEAR)
        {
            jumpTime = jumpTime.AddYears(-1);
        }
        else if (selected_time == DateType.MONTH)
        {
            jumpTime = jumpTime.AddMonths(-1);
        }
        else
        {
            jumpTime = jumpTime.AddDays(-1);
        }
        yearLabel.text = jumpTime.ToString("yyyy");
        monthLabel.text = jumpTime.ToString("MM");
        dayLabel.text = jumpTime.ToString("dd");
    }
}
