/// <summary>
/// Shared enumerations for the game: map chunk shapes, chaser vehicles, button names reported to
/// analytics, the two ways a run can end, car unlock routes, rarity tiers, drive layouts, placeable
/// buildings, roads and props, particle effects, share origins and city landmarks. Members carry
/// implicit values from 0, so any value stored by number (as Unity does for serialized enum fields)
/// changes meaning if members are inserted or reordered.
/// </summary>
public enum MAP_CHUNK_TYPE
{
    CROSS_ROAD,
    CROSS_ROAD_T,
    CROSS_TURN_LEFT,
    CROSS_TURN_RIGHT
}

public enum CHASER_TYPE
{
    AMBULANCE,
    SATPOL_PP,
    POLICE_WHITE,
    POLICE_GRAY,
    BARACUDA,
    ANOA,
    ZEUS
}

/// <summary>
/// The main menu passes btnStartGame, btnGarage and btnKadosaku to
/// FC_AnalyticController.OnButtonPressed, so the member names are what analytics records.
/// </summary>
public enum BUTTON_NAME
{
    btnStartGame,
    btnGarage,
    btnGotToGacha,
    btnKadosaku,
    btnPurchaseCar,
    btnRentCar
}

/// <summary>
/// Passed to OnGameEndedE handlers when a run ends.
/// </summary>
public enum DEATH_TYPE
{
    BUSTED,
    WASTED
}

public enum CAR_UNLOCK_CASE
{
    BUY_OR_GACHA,
    INSTALL_APPS,
    LOGIN_KADOSAKU,
    FREE_UNLOCK
}

public enum CAR_RARITY
{
    CASUAL,
    UNIQUE,
    ELITE
}

public enum CAR_WHEEL_DRIVE
{
    REAR_WHEEL_DRIVE,
    FOUR_WHEEL_DRIVE,
    FRONT_WHEEL_DRIVE
}

/// <summary>
/// NONE is 0, so an unassigned BUILDING_TYPE field defaults to NONE rather than to a real building.
/// </summary>
public enum BUILDING_TYPE
{
    NONE,
    building_01,
    building_02,
    building_03,
    building_04,
    building_05,
    building_06,
    building_07,
    building_08,
    building_09,
    building_10,
    building_11,
    building_12,
    building_13,
    road_inter_big,
    road_inter_small,
    road_long,
    road_short,
    obs_trees,
    obs_stones,
    building_trans_station,
    building_police_box,
    building_rsj_spawn,
    building_bridge,
    building_bridge_flyover,
    building_ramp,
    building_bus_terminal,
    building_mall,
    building_spbu,
    coin_holders,
    trotoar_long,
    trotoar_short,
    road_zebra,
    building_port_sea,
    building_bni,
    landmark_sudirman,
    landmark_pancoran,
    landmark_tvri,
    landmark_touch_roket,
    landmark_port_air,
    landmark_DPR,
    landmark_GBK,
    landmark_Indomart,
    landmark_Bunderan_HI,
    landmark_Monas,
    building_achilles
}

public enum PARTICLE_TYPE
{
    TREE_LEAFS,
    WATER_SPLASH,
    EXPLOSION,
    COIN,
    THUNDER
}

public enum SHARE_FROM
{
    RESULT,
    GACHA
}

public enum LANDMARK
{
    HARBOUR, //Pelabuhan Merak
    GBK, //Gelora Bung Karno
    BUNDARAN_HI, //Bundaran Hotel Indonesia
    AIRPORT, //Bandara Soekarno-Hatta
    PANCORAN, //Flyover Pancoran
    DPR, //Gedung DPR
    MONAS, //Monumen Nasional
}
