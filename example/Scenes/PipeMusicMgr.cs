using UnityEngine;
using UnityEngine.UI;
using Medium = PipeMusicMgr.MediumEnum;

/// <summary>
/// Pipe music: the pages, the four media (their toggles, in one group that the affirm may switch
/// off, and lock overlays on the select page, their data over 1000 m of pipe), the record page
/// (record button with its hold area, recording animation, travel time and its handle), the play
/// and finish pages, the sound wave and the recorder with its AudioSource.
/// </summary>
public static class PipeMusicMgrScene
{
    public static void Build()
    {
        PipeMusicMgr mgr = SceneKit.Manager<PipeMusicMgr>();
        Transform canvas = mgr.transform;
        SceneKit.Page(canvas, "page_1_Interact", "page_1_InteractExit");
        Transform select = SceneKit.Page(canvas, "page_2_Select").transform;
        SceneKit.Button(select, "page_2_SelectAffirmBut");
        ToggleGroup media = select.gameObject.AddComponent<ToggleGroup>();
        SceneKit.Set(media, "m_AllowSwitchOff", true);
        foreach (string medium in new[] { "DaLiShi", "HaiShui", "KongQI", "ZhenKong" })
        {
            Host.Ui<Toggle>(select, medium + "Tog").group = media;
            SceneKit.Node(select, medium + "NoActivate").SetActive(false);
        }
        mgr.mediumDatas = new[]
        {
            Data(Medium.marble, "大理石", 3810), Data(Medium.seawater, "海水", 1531),
            Data(Medium.air, "空气", 340), Data(Medium.vacuo, "真空", 0),
        };

        Transform record = SceneKit.Page(canvas, "page_3_Interaction").transform;
        foreach (string text in new[] { "NameOfTheMediumText", "PropagationDistance", "PropagationSpeed" })
        {
            SceneKit.Text(record, text);
        }
        Host.Ui<Image>(record, "Mediums_3");
        Host.Ui<Image>(record, "RecordPlaneBut");
        SceneKit.Page(record, "RecordButton");
        SceneKit.Page(record, "RecordAnim");
        SceneKit.Text(SceneKit.Page(record, "TimePlane").transform, "TimeText");
        SceneKit.Page(record, "TimeHandle");
        Transform play = SceneKit.Page(canvas, "page_4_Play").transform;
        foreach (string text in new[] { "MediumsName", "MediumsCon", "SpreadTheResults" })
        {
            SceneKit.Text(play, text);
        }
        Host.Ui<Image>(play, "Mediums_4");
        SceneKit.Button(play, "confirm_4");
        SceneKit.Victory(canvas, "page_5_Finish", "DoItAgain", "ReturnToHome");

        mgr.SoundWave = SceneKit.Node(null, "SoundWave", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        SceneKit.Node(null, "SoundRecording", typeof(SoundRecording));
    }

    private static PipeMusicMgr.MediumData Data(Medium medium, string name, int speed)
    {
        float time = speed > 0 ? 1000f / speed : 0f;
        return new PipeMusicMgr.MediumData
        {
            mediumEnum = medium, Name = name, resultName = name,
            propagationDistance = "1000m", propagationSpeed = speed + "m/s",
            propagationTimeF = time, propagationTimeS = speed > 0 ? time.ToString("F2") + "s" : "无法传播",
            MediumSprite_1 = SceneKit.Sprite(name), MediumSprite_2 = SceneKit.Sprite(name),
        };
    }
}
