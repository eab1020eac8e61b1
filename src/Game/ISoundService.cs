/*
 * Sound contract with separate overall, music and effect volumes, an on/off switch, playback by
 * sound type with an optional pitch, and stopping a loop. It also exposes a flag for whether the
 * start panel has been initialized, which SetInit sets. The file also defines the prompt, sound
 * and source type enums.
 */
namespace Game
{
    public interface ISoundService
    {
        float AllVolume { get; }

        float MusicVolume { get; }

        float EffectVolume { get; }

        bool IsSoundEnabled { get; }

        void ChangeAllVolume(float volume);

        void ChangeMusicVolume(float volume);

        void ChangeEffectVolume(float volume);

        void SetEnabled(bool enabled);

        void PlaySound(SoundType type, float pitch = 1);

        void StopLoop();

        bool InitializeStartPanel { get; }
        void SetInit();
    }

    public enum PromptType
    {
        GameStart = 0,
        OpenTree = 1,
        Settings = 2,
        Exit = 3,
    }

    public enum SoundType
    {
        BackgroundMusic,
        LevelOneBackgroundMusic,
        LevelTwoBackgroundMusic,
        LevelThreeBackgroundMusic,
        TakeDamageCat,
        TakeDamageKitty,
        CatAttack,
        FrogAttack,
        FlyAttack,
        ButtonClick,
        Pickup,
        CatTolk,
        CompleteLevel,
        UpAndDownCard,
        AddScore,
        FinishGame,

        None,
        Absorption,
        Destroys,
        Bonus
    }

    public enum SourceType
    {
        All,
        Sfx
    }
}
