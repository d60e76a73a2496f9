/*
 * Converts between screen, stage world and UI positions, and builds a course's display name from
 * stage data and localized text. Both position methods go through Camera.main, and StageToUIPos
 * also goes through the stage UI camera.
 */
using UnityEngine;

public class StageHelper
{
    private static Vector3 mHitPos = Vector3.zero;
    public static Vector3 TouchToHitPos(Vector2 _touch)
    {
        mHitPos.x = _touch.x;
        mHitPos.y = _touch.y;
        mHitPos.z = 0;

        mHitPos = Camera.main.ScreenToWorldPoint(_touch);
        mHitPos.z = 0f;
        return mHitPos;
    }

    /// <summary>
    /// Projects a stage point to screen pixels and back out through the UI camera, so a UI element
    /// placed there overlaps the stage point on screen.
    /// </summary>
    public static Vector3 StageToUIPos(Vector3 _pos)
    {
        // 1. 저니를 스크린 위치로 꺼냄 : (스크린 X , 스크린 Y, 9.2)
        Vector3 screenVec = Camera.main.WorldToScreenPoint(_pos);
        // 2. 1번을 UI월드 위치로 이동
        screenVec = StageUIRoot.Instance.kCamera.ScreenToWorldPoint(screenVec);
        // 3. 2번의 월드 위치에서 화면 가장 처음으로만 적용
        screenVec.z = StageUIRoot.Instance.kCamera.transform.position.z;
        return screenVec;
    }

    public static string GetCourseFullName(int _id)
    {
        var info = CDT_StageData_Manager.Instance.GetInfo(_id);

        if (info == null)
        {
            return string.Empty;
        }

        string strCourseType = "";
        // Any other mission type value, such as None (-1), leaves the type label empty.
        switch ((CommonEnum.MissionType)info.MissionType)
        {
            case CommonEnum.MissionType.Training:
                strCourseType = LangHelper.GetText(90200003);
                break;
            case CommonEnum.MissionType.Normal:
                strCourseType = LangHelper.GetText(90200004);
                break;
            case CommonEnum.MissionType.AccidentFree:
                strCourseType = LangHelper.GetText(90200005);
                break;
            case CommonEnum.MissionType.Crazy:
                strCourseType = LangHelper.GetText(90200006);
                break;
        }

        string strCourseNum = "";
        // Remainders 0, 1 and 2 become courses 1, 2 and 3. For example, ID 7 gives 7 % 3 = 1,
        // which is course 2, and a negative ID leaves the number empty.
        switch (info.ID % 3)
        {
            case 0:
                strCourseNum = LangHelper.GetText(90200007) + "1";
                break;
            case 1:
                strCourseNum = LangHelper.GetText(90200007) + "2";
                break;
            case 2:
                strCourseNum = LangHelper.GetText(90200007) + "3";
                break;
        }
        return LangHelper.GetText(info.Name) + " " + strCourseType + " " + strCourseNum;
    }
}
