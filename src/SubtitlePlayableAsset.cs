/*
 * Builds a Timeline clip's playable: resolves the exposed text field through the graph's resolver
 * and copies it, along with the message, into a new SubtitlePlayableBehaviour wrapped in a script
 * playable with no inputs.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using TMPro;

[Serializable]
public class SubtitlePlayableAsset : PlayableAsset
{
    public ExposedReference<TextMeshProUGUI> textField;
    public string message;


    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        SubtitlePlayableBehaviour subtitle = new SubtitlePlayableBehaviour();
        subtitle.textField = textField.Resolve(graph.GetResolver());
        subtitle.message = message;

        return ScriptPlayable<SubtitlePlayableBehaviour>.Create(graph, subtitle, 0);
    }
}
