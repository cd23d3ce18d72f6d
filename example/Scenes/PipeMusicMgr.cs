using UnityEngine;
using UnityEngine.UI;
using Medium = PipeMusicMgr.MediumEnum;

/// <summary>
/// Pipe music: the pages, the four media (their toggles and lock overlays on the select page,
/// their data over 1000 m of pipe), the record page (record button with its hold area, recording
/// animation, travel time and its handle), the play and finish pages, the sound wave and the
/// recorder with its AudioSource.
/// </summary>
public static class PipeMusicMgrScene
{
    public static void Build()
    {
        PipeMusicMgr mgr = I13Kit.Manager<PipeMusicMgr>();
        Transform canvas = mgr.transform;
        I13Kit.Button(I13Kit.Page(canvas, "page_1_Interact").transform, "page_1_InteractExit");
        Transform select = I13Kit.Page(canvas, "page_2_Select").transform;
        I13Kit.Button(select, "page_2_SelectAffirmBut");
        foreach (string medium in new[] { "DaLiShi", "HaiShui", "KongQI", "ZhenKong" })
        {
            Host.Ui<Toggle>(select, medium + "Tog");
            I8bKit.Node(select, medium + "NoActivate").SetActive(false);
        }
        mgr.mediumDatas = new[]
        {
            Data(Medium.marble, "大理石", 3810), Data(Medium.seawater, "海水", 1531),
            Data(Medium.air, "空气", 340), Data(Medium.vacuo, "真空", 0),
        };

        Transform record = I13Kit.Page(canvas, "page_3_Interaction").transform;
        foreach (string text in new[] { "NameOfTheMediumText", "PropagationDistance", "PropagationSpeed" })
        {
            I13Kit.Text(record, text);
        }
        Host.Ui<Image>(record, "Mediums_3");
        Host.Ui<Image>(record, "RecordPlaneBut");
        I13Kit.Page(record, "RecordButton");
        I13Kit.Page(record, "RecordAnim");
        I13Kit.Text(I13Kit.Page(record, "TimePlane").transform, "TimeText");
        I13Kit.Page(record, "TimeHandle");
        Transform play = I13Kit.Page(canvas, "page_4_Play").transform;
        foreach (string text in new[] { "MediumsName", "MediumsCon", "SpreadTheResults" })
        {
            I13Kit.Text(play, text);
        }
        Host.Ui<Image>(play, "Mediums_4");
        I13Kit.Button(play, "confirm_4");
        I13Kit.End(canvas, "page_5_Finish", "DoItAgain", "ReturnToHome");

        mgr.SoundWave = I8bKit.Node(null, "SoundWave", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        I8bKit.Node(null, "SoundRecording", typeof(SoundRecording));
    }

    private static PipeMusicMgr.MediumData Data(Medium medium, string name, int speed)
    {
        float time = speed > 0 ? 1000f / speed : 0f;
        return new PipeMusicMgr.MediumData
        {
            mediumEnum = medium, Name = name, resultName = name,
            propagationDistance = "1000m", propagationSpeed = speed + "m/s",
            propagationTimeF = time, propagationTimeS = speed > 0 ? time.ToString("F2") + "s" : "无法传播",
            MediumSprite_1 = I8bKit.Sprite(name), MediumSprite_2 = I8bKit.Sprite(name),
        };
    }
}
