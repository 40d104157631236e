/*
 * Serializable holder for per-player analytics counters and the last session date. The constructor
 * stamps today's date at midnight as a string in the current culture's format.
 */
using System;
using UnityEngine;


[Serializable]
public class AnalyticSaveData
{
    /// <summary>
    /// The date is stored as text, so reading it back depends on parsing it with the same culture.
    /// </summary>
    public string AnalyticSaveData_LastSessionDate;
    public int AnalyticSaveData_TotalAppSession;
    public int AnalyticSaveData_TotalPlaySession;

    public int AnalyticSaveData_TotalDaySinceInstalled;
    public int AnalyticSaveData_ConsecutiveDayCount;

    public int AnalyticSaveData_PlaySessionToday;
    public int AnalyticSaveData_KadoSakuViewedCount;
    public int AnalyticSaveData_KadoSakuViewedDays;

    public AnalyticSaveData()
    {
        // create date 
        AnalyticSaveData_LastSessionDate = System.DateTime.Now.Date.ToString();
    }
}
