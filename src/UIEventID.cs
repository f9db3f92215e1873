/// <summary>
/// Message ids for MsgMgr: code sends one with SendMessage, and others react through AddListener,
/// receiving any parameters in Message.Params.
/// </summary>
public enum UIEventID
{
    GetAward,
    ReviveSucc,
    Calibration,
    DailyTask,
    InitNoSuccAdsTips,
    ShopSuccess,
    ShopFailed,
    ShopCancel,
    EatProps,
    PropTimerEnd,
    PropIconActive,
    PropAddPoint,
    AutoFly,
    ReduceLevel,
    PlanetDestory,
    FinshLoadConfig,
    FlyCoinNotify,
    UpdateCoin,
    UpdateLevel,
    UpdateProgress,
    UpdateCoinInPlay,
    GameOver,
    PropEffectStart,
    UpdateChangeWeapon,
    UpdateBigTask,
    ReCreateTask,
    UpdateSmallTask,
}
