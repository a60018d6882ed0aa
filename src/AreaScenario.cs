/*
 * Plays an area story step: each story text becomes a Text instance under textArea, fades in over
 * its duration while its voice plays, and is followed by an optional interval. The step then ends
 * with a final tap wait from the scene. The waitForTap flag, cleared by onTap and reset for each
 * text, cuts the current fade short and skips that text's interval. playVoiceCoroutine is shared
 * with PlayVoice, which nulls it when playback ends, so the fade loop can tell the voice has
 * finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using game.scenario.commands;

public class AreaScenario : MonoBehaviour
{
    [SerializeField] GameObject textPrefab;
    [SerializeField] GameObject textArea;
    [SerializeField] private VoiceData serifVoice;

    IEnumerator playVoiceCoroutine;
    bool waitForTap;

    public IEnumerator ShowAreaStory(ScenarioModeScene scenarioModeScene, ScenarioCommandBase scenarioCommand)
    {
        var command = (ShowAreaStoryCommand)scenarioCommand;

        if (command.storyTextList != null)
        {
            foreach (var storyText in command.storyTextList)
            {
                GameObject textObject = Instantiate(textPrefab);
                Text text = textObject.GetComponent<Text>();
                text.text = string.Join("\n", storyText.storyText.ToArray());
                text.transform.SetParent(textArea.transform, false);

                // Stops any voice left over from the previous text before deciding whether this
                // one has its own.
                serifVoice.stop();
                bool hasVoice = false;
                if (storyText.voiceList != null)
                {
                    hasVoice = true;
                }
                else if(!string.IsNullOrEmpty(storyText.voiceName))
                {
                    hasVoice = true;
                }
                if(hasVoice)
                {
                    playVoiceCoroutine = PlayVoice(storyText);
                    StartCoroutine(playVoiceCoroutine);
                }

                waitForTap = true;
                float duration = (float)storyText.durationSeconds;
                // A duration of 0 falls back to 4 seconds, and delta assumes 60 frames per second:
                // 4 seconds gives 1/240 alpha per frame. Alpha rises from the prefab's starting
                // value, so a prefab alpha above 0 finishes sooner.
                if (duration == 0) duration = 4;
                float time = duration;
                float delta = 1.0f / (time * 60);
                while (1 != 0)
                {
                    Color textColor = text.color;
                    float opacity = text.color.a;
                    opacity += delta;
                    if (opacity >= 1f)
                    {
                        opacity = 1.0f;
                    }

                    bool finish = false;
                    if (opacity >= 1f)
                    {
                        finish = true;
                    }
                    if (hasVoice)
                    {
                        // With a voice, full opacity alone does not finish the text; the loop
                        // keeps going until the clip stops and PlayVoice has cleared
                        // playVoiceCoroutine.
                        if (finish && (serifVoice.isPlaying() || playVoiceCoroutine != null))
                        {
                            finish = false;
                        }
                    }
                    // A tap ends the fade at once and snaps opacity to 1.
                    if (!waitForTap)
                    {
                        finish = true;
                    }
                    if(finish)
                    {
                        opacity = 1.0f;
                    }

                    text.color = new Color(textColor.r, textColor.g, textColor.b, opacity);

                    if (finish)
                    {
                        // On a tap this stops a voice sequence that is still running; after a
                        // natural end the field is already null.
                        if (playVoiceCoroutine != null)
                        {
                            StopCoroutine(playVoiceCoroutine);
                        }
                        playVoiceCoroutine = null;
                        break;
                    }

                    yield return null;
                }

                // Skipped when this text was tapped through.
                if (storyText.intervalSeconds > 0 && waitForTap)
                {
                    yield return new WaitForSeconds(storyText.intervalSeconds);
                }
            }
        }
        // One more tap is required before the step ends, even when storyTextList is null.
        yield return StartCoroutine(scenarioModeScene.WaitForTap());
    }

    /// <summary>
    /// Plays each non-empty voiceList entry in turn with a 0.4 second gap after each, or else the
    /// single voiceName. It then waits for playback to stop and clears playVoiceCoroutine to tell
    /// ShowAreaStory the voice is done.
    /// </summary>
    private IEnumerator PlayVoice(ShowAreaStoryCommand.StoryText storyText)
    {
        if(storyText.voiceList != null)
        {
            WaitForSeconds wfs = new WaitForSeconds(0.4f);
            foreach (var v in storyText.voiceList)
            {
                if(string.IsNullOrEmpty(v)) continue;
                serifVoice.playVoice(v);
                while (serifVoice.isPlaying())
                {
                    yield return null;
                }
                yield return wfs;
            }
        }
        else if(!string.IsNullOrEmpty(storyText.voiceName))
        {
            serifVoice.playVoice(storyText.voiceName);
        }
        while (serifVoice.isPlaying())
        {
            yield return null;
        }
        playVoiceCoroutine = null;
    }

    public void onTap()
    {
        waitForTap = false;
    }
}
