/*
 * Draws an immediate-mode GUI list of stored crash reports, one row per report showing its time
 * with buttons that log its text or delete it.
 */
using UnityEngine;
public class Crashes : MonoBehaviour
{
    void OnGUI()
    {
        //获取一个Crash错误报告数组
        CrashReport[] reports = CrashReport.reports;
        GUILayout.Label("Crash reports:");

        foreach (CrashReport report in reports)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Crash: " + report.time);

            if (GUILayout.Button("Log"))
            {
                // 输出错误信息
                Debug.Log(report.text);
            }
            if (GUILayout.Button("Remove"))
            {
                //删除错误报告
                report.Remove();
            }
            GUILayout.EndHorizontal();
        }
    }
}
