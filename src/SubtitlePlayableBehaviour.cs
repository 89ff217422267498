/*
 * Shows a clip's message in a TextMeshPro field: on play it enables the field and writes the
 * message, and on pause it disables the field but leaves the text in it.
 */
using UnityEngine;
using UnityEngine.Playables;
using TMPro;

public class SubtitlePlayableBehaviour : PlayableBehaviour
{
    public TextMeshProUGUI textField;       //表示対象
    public string message;                  // 表示メッセージ

    // Use this for initialization
    public override void OnGraphStart(Playable playable)
    {

    }

    public override void OnGraphStop(Playable playable)
    {

    }


    // Play(Play開始時のみ１度だけ)、再生中
    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        // Returns early when the exposed reference did not resolve, so a clip without a bound
        // field has no effect.
        if (textField == null)
            return;

        textField.enabled = true;
        textField.text = message;
    }


    // Pause(終了時のみ1度だけ）、非再生中
    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        if (textField != null)
        {
            textField.enabled = false;
        }
    }

    public override void PrepareFrame(Playable playable, FrameData info)
    {

    }

}
