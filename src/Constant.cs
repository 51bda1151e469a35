/*
 * Holds string constants shared across the game: scene names, tag and object names, bundle names,
 * notification channel text and a level-passed identifier.
 */
using UnityEngine;

public class Constant
{
    public const string PREGAME_SCENE   = "PreGameScene";
    public const string GAME_SCENE      = "GameScene";
    public const string MENU_SCENE      = "MenuScene";

    public const string RESOURCES       = "Resources";
    public const string RHYTHM_COUNTER  = "RhythmCounter";

    public const string HEART           = "Heart";
    /// <summary>
    /// PushPlatformLevel checks this value with CompareTag, so it must match the tag set on the
    /// player object.
    /// </summary>
    public const string PLAYER          = "Player";
    public const string PUSH_PLATFORM_LEVEL = "PushPlatformLevel";
    public const string TRACK_ITEM      = "TrackItem";
    public const string PLAYER_DATA     = "PlayerData";

    public const string LEVEL           = "Level";

    public const string L_HAND          = "L_Hand";

    public const string UI_CANVAS_TAG = "UICanvas";
    public const string PLAY_BTN_TAG = "PlayBtn";
    public const string TUTORIAL_MANAGER_TAG = "TutorialManager";

    public const string RELEASE_BUNDLE_NAME = "Release";
    public const string DEVELOP_BUNDLE_NAME = "Develop";

    public const string NOTIFICATION_TITLE  =   "Hey!";
    public const string MINERBEAT_CHANNEL = "default_channel";

    public const string EMPTY_STRING = "";

    public const string LEVEL_PASSED_ID = "Level passed";
}
