/// <summary>
/// Shared value sets: screen ids that name the screen objects, sound effects, an off/on preference,
/// languages whose names Localization looks up as columns, mesh kinds and achievements.
/// </summary>
public enum GAME_SCREEN { IntroScreen, StartScreen, ChonManChoiScreen, GroupLvlScreen, MainScreen, KetQuaScreen, OptionScreen }

public enum SOUND { SLIDE_SOUND, BREAK_SOUND, UI_SELECT_SOUND, UI_MOVE_SOUND, UI_CANCEL_SOUND, WIN_SOUND, LOSE_SOUND, BREAK_STAR_SOUND, START_CHARGE, CHARGING, END_CHARGE }

public enum SOUND_PREFERENCE { OFF, ON }

public enum ELanguage { English, Vietnamese }

public enum LevelMeshType { Box, Polygon }

public enum AchievementCode { Perfectionist }
