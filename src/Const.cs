/*
 * Holds game-wide tuning values and string keys as compile-time constants, with per-character
 * values grouped into nested static classes so callers write, for example,
 * Const.WolfC.BITE_MOVEDIST. Every member is const, so its value is copied into each caller when
 * that caller is compiled, and a change here takes effect only after the code using it is rebuilt.
 */
using UnityEngine;

public static class Const
{
    public const float GO_UP_SLOPE_LIMIT = 40f;

    public const string SCENE_LOADINGSCENE_NAME = "Scenes/Loading";
    public const string SCENE_LOADINGSCENE_TMPKEY = "LoadingTmpKey";
    /// <summary>
    /// Kept as int so it can serve directly as a count or loop bound; with 5, zero-based slot
    /// indices run from 0 to 4.
    /// </summary>
    public const int SAVE_SLOTLIMIT = 5;
    public const string STORY_CURRENTSTORYIDKEY = "CurrentStoryIDKey";
    public const string STORY_CURRENTSTORYSCENEKEY = "CurrentStorySceneKey";
    public const string STORY_STORYSCENENAME = "Scenes/StoryScene";

    public const float GIMMICK_COUNTDOWN_MOVETIME = 1f;
    public const float GIMMICK_LEVER_MOVETIME = 1f;

    /// <summary>
    /// These nested classes only group names: being static, they hold no instance state and cannot
    /// be instantiated.
    /// </summary>
    public static class PlayerC
    {
        public const string TAG = "Player";
    }

    public static class FoxC
    {
        public const float LISTENFOOTSTEP_RANGE = 7f;
        public const float JUMP_TIME = 2f;

        // アニメーションの秒数
        public const float ANIMATIONSECOND_JUMP = 1.5f;
        public const float ANIMATIONSECOND_PREFIREBALL = 6f;
        public const float ANIMATIONSECOND_FIREBALL = 1f;
        public const float ANIMATIONSECOND_PREBURNINGTAIL = 1f;
        public const float ANIMATIONSECOND_BURNINGTAIL = 1f;
        public const float ANIMATIONSECOND_ENDBURNINGTAIL = 1f;
    }

    public static class WolfC
    {
        public const float BITE_MOVEDIST = 5f;

        // アニメーションの秒数
        public const float ANIMATIONSECOND_HOWL = 3f;
        public const float ANIMATIONSECOND_LISTENHOWL = 2f;
        public const float ANIMATIONSECOND_PREBITE = 1f;
        public const float ANIMATIONSECOND_BITE = 0.5f;
        public const float ANIMATIONSECOND_ENDBITE = 1f;
        /// <summary>
        /// WolfC and BoarC each define their own ANIMATIONSECOND_FALTER (1 and 0.7), and WolfC and
        /// EnemyC both define ANIMATIONSECOND_LISTENHOWL, so the class prefix decides which value a
        /// caller gets.
        /// </summary>
        public const float ANIMATIONSECOND_FALTER = 1f;
    }

    public static class BoarC
    {
        // アニメーションの秒数
        public const float ANIMATIONSECOND_FALTER = 0.7f;

    }

    public static class ChickenC
    {
        // アニメーションの秒数
        public const float ANIMATIONSECOND_PREBODYBLOW = 1f;
        public const float ANIMATIONSECOND_BODYBLOW = 1f;
        public const float ANIMATIONSECOND_ENDBODYBLOW = 1f;
    }

    public static class EnemyC
    {
        // アニメーションの秒数
        public const float ANIMATIONSECOND_LOOKAROUND = 2f;
        public const float ANIMATIONSECOND_LISTENHOWL = 2f;
        public const float ANIMATIONSECOND_DIE = 2f;
    }
}
