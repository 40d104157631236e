/*
 * Serializable records for news entries and achievements, where each achievement holds a list of
 * point and coin rewards, plus the shapes a gizmo can be drawn as.
 */
using System.Collections.Generic;
using System;

[Serializable]
public struct NewsItem
{
    public string news_id;
    public string image_url;
    public string open_url;
}

[Serializable]
public struct AchievementReward
{
    public int poins;
    public int coins;
}

[Serializable]
public struct AchievementData
{
    public string name;
    public int ID;
    public string title;
    public string description;
    public List<AchievementReward> rewards;
}

public enum GizmoType { SPHERE, WIRE_SPHERE, WIRE_BOX };
