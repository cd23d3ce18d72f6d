/*
 * Base controller with two AudioPlayer slots, each played by setting audioKey and then calling
 * Play: audioPlayer1 for the click and tip cues, audioPlayer2 for named scene sounds.
 */
using UnityEngine;

/// <summary>
/// 名称控制父类 ---ControParent
/// 功能---控制器
/// </summary>
public class ControParent : MonoBehaviour
{
    public AudioPlayer audioPlayer1;
    public AudioPlayer audioPlayer2;

    public void PlayClick()
    {
        audioPlayer1.audioKey = "点击";
        audioPlayer1.Play();
    }

    public void PlayTips()
    {
        audioPlayer1.audioKey = "提示";
        audioPlayer1.Play();

    }

    public void PlaySound(string key)
    {
        audioPlayer2.audioKey = key;
        audioPlayer2.Play();

    }
}
