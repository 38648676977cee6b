/*
 * Plays a level-up animation that first shows the previous level, then starts a texture-blend
 * shine four seconds later; each sound and the switch to the target level are exposed as
 * parameterless public methods.
 */
using UnityEngine;

public class LevelUpAnimController : MonoBehaviour
{
    public AudioClip shotSound;
    public AudioClip pianoSound;
    public AudioClip shinySound;
    public AudioClip spinningSound;
    public AudioClip tinkSound;
    public UILabel levelLabel;
    public UITextureBlendController controller;
    private int targetLevel;

    public void StartAnimation(int targetLevel)
    {
        // Stored so that the parameterless UpdateLevelNumber can later show the new level; the
        // label starts one level below it.
        this.targetLevel = targetLevel;
        UpdateLevelNumber(targetLevel - 1);
        animation.Play();
        // Invoke finds the method by its name string, so renaming ShowShinningEffect silently
        // stops the delayed shine.
        Invoke("ShowShinningEffect", 4f);
    }

    public void PlayShotSound()
    {
        AudioController.PlaySoundClip(shotSound, gameObject, false);
    }

    public void PlaySpinningSound()
    {
        AudioController.PlaySoundClip(spinningSound, gameObject, false);
    }

    public void PlayPianoSound()
    {
        AudioController.PlaySoundClip(pianoSound, gameObject, false);
    }

    public void PlayTinkSound()
    {
        AudioController.PlaySoundClip(tinkSound, gameObject, false);
    }

    public void PlayShinySound()
    {
        AudioController.PlaySoundClip(shinySound, gameObject, false);
    }

    public void UpdateLevelNumber()
    {
        UpdateLevelNumber(targetLevel);
    }

    public void UpdateLevelNumber(int level)
    {
        levelLabel.text = level.ToString();
    }

    private void ShowShinningEffect()
    {
        controller.Begin();
    }
}
