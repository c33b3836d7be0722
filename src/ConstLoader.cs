/*
 * Keeps named groups of string-to-int constants that start empty and are filled while the program
 * runs. Each group is a static dictionary field, and Init puts that same dictionary object into
 * AllConst under a string name. SetConst can then reach a group by name, while other code reads
 * the field directly and sees the same entries. SetConst runs Init itself the first time it finds
 * AllConst empty, then adds a key only if the group lacks it. Init has to run once before any
 * group is reachable by name, and a second run throws, since re-adding a name fails.
 */
using System.Collections.Generic;

public static class ConstLoader
{

    /// <summary>
    /// Starts empty and gains entries only through SetConst("SA_BuildingAnim", ...). That works
    /// because Init maps that string to this very object, so a key added by name is at once visible
    /// through this field.
    /// </summary>
    public static readonly Dictionary<string, int> SA_BuildingAnim = new Dictionary<string, int>();

    /// <summary>
    /// readonly fixes the reference but not the contents, and the dictionary stays mutable. Because
    /// the reference can never be replaced, the object AllConst holds for "SA_BuildingEffect" and
    /// this field cannot drift apart.
    /// </summary>
    public static readonly Dictionary<string, int> SA_BuildingEffect = new Dictionary<string, int>();

    /// <summary>
    /// Keys use the default string comparer, which is ordinal and case-sensitive. SetConst with key
    /// "Id" and with key "id" therefore stores two separate entries here.
    /// </summary>
    public static readonly Dictionary<string, int> SA_ChatRoomData = new Dictionary<string, int>();

    /// <summary>
    /// Reading with the indexer a key that SetConst never added, such as SA_HQInfoDetail["x"],
    /// throws KeyNotFoundException. TryGetValue or ContainsKey is the way to test for a constant
    /// that may not have been loaded yet.
    /// </summary>
    public static readonly Dictionary<string, int> SA_HQInfoDetail = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HQInfoOrder = new Dictionary<string, int>();

    /// <summary>
    /// Values are plain int, so a constant is limited to the range Int32.MinValue through
    /// Int32.MaxValue. There is no room here for fractional or 64-bit values.
    /// </summary>
    public static readonly Dictionary<string, int> SA_MailData = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MissionActionType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MissionListInfo = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ResInfoDetailMessage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ShipDetailMessage = new Dictionary<string, int>();

    /// <summary>
    /// Code that writes to this field directly bypasses the first-wins rule of SetConst. Add on an
    /// existing key throws ArgumentException and indexer assignment overwrites, whereas SetConst
    /// keeps the first value.
    /// </summary>
    public static readonly Dictionary<string, int> SA_ShopItemData = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UpgradeDetailMessage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UpgradeReqItemMessage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UpgradeReqTitleMessage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UpgradeRewardItemMessage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UpgradeRewardTitleMessage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_FlashOrder = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_FlashPopWeight = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AccountType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AchiMissionInfoType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Alliance = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AllianceLanguage = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AllianceUpdateAck = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Asset = new Dictionary<string, int>();

    /// <summary>
    /// SA_AssetCate and SA_AssetCategory are separate objects under separate names. A key set in
    /// one group is not seen in the other, and nothing here matches group names by prefix.
    /// </summary>
    public static readonly Dictionary<string, int> SA_AssetCate = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AssetCategory = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AssetMain = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AssetNoLevel = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_AssetNoLevelMain = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BattleControl = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BattleDialog = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BattleHero = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BattleRange = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BottomType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuffEffect = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuffSource = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuffType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Buffs = new Dictionary<string, int>();

    /// <summary>
    /// Several group names begin with "SA_Building", such as SA_BuildingAnim. SetConst looks groups
    /// up by exact string, so passing "SA_Building" reaches only this dictionary.
    /// </summary>
    public static readonly Dictionary<string, int> SA_Building = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingFlag = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingInfo = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingList = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingPopMenu = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingQueueEndType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingReqType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingSlot = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingUpgradeInfo = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuildingUpgradeMenuType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_BuyItem = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_CameraType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ChargeType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ChatRoom = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_CityKeeperType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_CityTopUi = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_CloseType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_CommonAlert = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ConditionHint = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ContactUSType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_DefaultSlot = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_DefenceCenter = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Dependence = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Device = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_DeviceClass = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Direction = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Emergency = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ErrorCode = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ErrorCodeShowType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Event = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_FTETrackStep = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_FavoritesType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Friends = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_GeneralMenuType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_GiftFromType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Gymnos = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeadQuarters = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeadQuartersDetailType = new Dictionary<string, int>();

    /// <summary>
    /// Example: on a fresh start, SetConst("SA_Hero", "Max", 3) finds AllConst empty, runs Init,
    /// then adds Max=3 here, so SA_Hero["Max"] reads 3. A later SetConst("SA_Hero", "Max", 5) finds
    /// the key and leaves 3 in place.
    /// </summary>
    public static readonly Dictionary<string, int> SA_Hero = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeroHeadAnimState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeroIconAnim = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeroRotaDirection = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeroState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HeroSwitchType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_HitRatio = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ItemShop = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_KVEBoss = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_LeaderBoard = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_LoadingState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_LoadingStep = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_LoadingType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_LoginType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_LookUpRankType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MCPlayType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Mail = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MailSoldierType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MarchType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MenuMainType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MissionDataType = new Dictionary<string, int>();

    /// <summary>
    /// Enumerating this group, or any other, yields entries in an order Dictionary does not
    /// promise. Code that needs a stable order has to sort the keys or values itself.
    /// </summary>
    public static readonly Dictionary<string, int> SA_MissionState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_MissionType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_NoticeType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_OccupyType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Option = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PVE = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PVENoteType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Parcel = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PlayerIcon = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PlayerInfo = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PlayerInfoType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PlayerTalentState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PlayerTalentType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PointType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PopInfotype = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PosFlag = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Proto = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_PushType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Queue = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_QueueBarState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_QueueType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_RateEvent = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_RenderOptionType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_RenderType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Res = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ResBuildingFunction = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ResBuildingInfoDetailState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Research = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Rewards = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SOLDIER_CREATE = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ScoutTecEffects = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Script = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SelectItem = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ShipType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_ShipYard = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Shop = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SkillEffect = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SkillEnable = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SkillRange = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SkillState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SkillType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SkillUpgradeState = new Dictionary<string, int>();

    /// <summary>
    /// SetConst never removes or changes an entry, so a key stored here keeps its value for the
    /// life of the process. The only exception is code that writes to this dictionary directly.
    /// </summary>
    public static readonly Dictionary<string, int> SA_Soldier = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_SoldierType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_StateType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Subao = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_System = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TalkHintType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TechnologyLoad = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TechnologyType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TechnologyUpgradeMenuType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TipTypes = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TrackName = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TroopSide = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Tutorial = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UiTips = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UnionPosition = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UnionPrivilege = new Dictionary<string, int>();

    /// <summary>
    /// The name string in Init is spelled exactly like this identifier, triple s included. SetConst
    /// only finds the group with that exact spelling.
    /// </summary>
    public static readonly Dictionary<string, int> SA_UpgradeBuildingAssset = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_UpgradeType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_VIP = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_VideoState = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_WorldMenuType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_WorldPointOwner = new Dictionary<string, int>();

    /// <summary>
    /// Unlike most groups, this one has no SA_ prefix. Its name in Init is "SubAutomat", so callers
    /// pass that string as it is.
    /// </summary>
    public static readonly Dictionary<string, int> SubAutomat = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_TempConst = new Dictionary<string, int>();

    /// <summary>
    /// Also registered without the SA_ prefix, under "CommandType". A group name built by putting
    /// SA_ in front of "CommandType" would not be found.
    /// </summary>
    public static readonly Dictionary<string, int> CommandType = new Dictionary<string, int>();

    public static readonly Dictionary<string, int> SA_Condition = new Dictionary<string, int>();

    /// <summary>
    /// Declared last and added last in Init. It is reachable by name only once Init has completed
    /// all of its Add calls.
    /// </summary>
    public static readonly Dictionary<string, int> SA_SwitchType = new Dictionary<string, int>();

    /// <summary>
    /// Maps each group name string to the field dictionary of that group and is filled by Init. Its
    /// Count doubles as the flag SetConst reads: zero means Init has not run. Clearing this map
    /// makes the next SetConst rerun Init, which re-adds the same field objects with their old
    /// entries intact, because clearing the outer map does not empty the groups. It is declared
    /// after the group fields, and static initializers finish before Init can run, so each value
    /// Init adds is a non-null dictionary.
    /// </summary>
    public static readonly Dictionary<string, Dictionary<string, int>> AllConst = new Dictionary<string, Dictionary<string, int>>();

    /// <summary>
    /// Links each group name to its field with Dictionary.Add, which throws ArgumentException for a
    /// name already present. A second call therefore fails on its first Add and changes nothing;
    /// SetConst avoids this by calling Init only while AllConst is empty. If anything else adds to
    /// AllConst before Init runs, Count becomes nonzero and SetConst skips Init. Every group not
    /// added that way then throws KeyNotFoundException on its first SetConst.
    /// </summary>
    public static void Init()
    {

        // The order of these calls does not affect lookups, but it matters on failure. If one Add
        // threw partway, for instance on a repeated name, the names added before it would stay and
        // Count would be nonzero. SetConst would then never retry, leaving the remaining groups
        // unreachable by name.
        AllConst.Add("SA_BuildingAnim", SA_BuildingAnim);
        AllConst.Add("SA_BuildingEffect", SA_BuildingEffect);
        AllConst.Add("SA_ChatRoomData", SA_ChatRoomData);
        AllConst.Add("SA_HQInfoDetail", SA_HQInfoDetail);
        AllConst.Add("SA_HQInfoOrder", SA_HQInfoOrder);
        AllConst.Add("SA_MailData", SA_MailData);
        AllConst.Add("SA_MissionActionType", SA_MissionActionType);
        AllConst.Add("SA_MissionListInfo", SA_MissionListInfo);
        AllConst.Add("SA_ResInfoDetailMessage", SA_ResInfoDetailMessage);
        AllConst.Add("SA_ShipDetailMessage", SA_ShipDetailMessage);
        AllConst.Add("SA_ShopItemData", SA_ShopItemData);
        AllConst.Add("SA_UpgradeDetailMessage", SA_UpgradeDetailMessage);
        AllConst.Add("SA_UpgradeReqItemMessage", SA_UpgradeReqItemMessage);
        AllConst.Add("SA_UpgradeReqTitleMessage", SA_UpgradeReqTitleMessage);
        AllConst.Add("SA_UpgradeRewardItemMessage", SA_UpgradeRewardItemMessage);
        AllConst.Add("SA_UpgradeRewardTitleMessage", SA_UpgradeRewardTitleMessage);
        AllConst.Add("SA_FlashOrder", SA_FlashOrder);
        AllConst.Add("SA_FlashPopWeight", SA_FlashPopWeight);
        AllConst.Add("SA_AccountType", SA_AccountType);
        AllConst.Add("SA_AchiMissionInfoType", SA_AchiMissionInfoType);
        AllConst.Add("SA_Alliance", SA_Alliance);
        AllConst.Add("SA_AllianceLanguage", SA_AllianceLanguage);
        AllConst.Add("SA_AllianceUpdateAck", SA_AllianceUpdateAck);
        AllConst.Add("SA_Asset", SA_Asset);
        AllConst.Add("SA_AssetCate", SA_AssetCate);
        AllConst.Add("SA_AssetCategory", SA_AssetCategory);
        AllConst.Add("SA_AssetMain", SA_AssetMain);
        AllConst.Add("SA_AssetNoLevel", SA_AssetNoLevel);
        AllConst.Add("SA_AssetNoLevelMain", SA_AssetNoLevelMain);
        AllConst.Add("SA_BattleControl", SA_BattleControl);
        AllConst.Add("SA_BattleDialog", SA_BattleDialog);
        AllConst.Add("SA_BattleHero", SA_BattleHero);
        AllConst.Add("SA_BattleRange", SA_BattleRange);
        AllConst.Add("SA_BottomType", SA_BottomType);
        AllConst.Add("SA_BuffEffect", SA_BuffEffect);
        AllConst.Add("SA_BuffSource", SA_BuffSource);
        AllConst.Add("SA_BuffType", SA_BuffType);
        AllConst.Add("SA_Buffs", SA_Buffs);
        AllConst.Add("SA_Building", SA_Building);
        AllConst.Add("SA_BuildingFlag", SA_BuildingFlag);
        AllConst.Add("SA_BuildingInfo", SA_BuildingInfo);
        AllConst.Add("SA_BuildingList", SA_BuildingList);
        AllConst.Add("SA_BuildingPopMenu", SA_BuildingPopMenu);
        AllConst.Add("SA_BuildingQueueEndType", SA_BuildingQueueEndType);
        AllConst.Add("SA_BuildingReqType", SA_BuildingReqType);
        AllConst.Add("SA_BuildingSlot", SA_BuildingSlot);
        AllConst.Add("SA_BuildingState", SA_BuildingState);
        AllConst.Add("SA_BuildingUpgradeInfo", SA_BuildingUpgradeInfo);
        AllConst.Add("SA_BuildingUpgradeMenuType", SA_BuildingUpgradeMenuType);
        AllConst.Add("SA_BuyItem", SA_BuyItem);
        AllConst.Add("SA_CameraType", SA_CameraType);
        AllConst.Add("SA_ChargeType", SA_ChargeType);
        AllConst.Add("SA_ChatRoom", SA_ChatRoom);
        AllConst.Add("SA_CityKeeperType", SA_CityKeeperType);
        AllConst.Add("SA_CityTopUi", SA_CityTopUi);
        AllConst.Add("SA_CloseType", SA_CloseType);
        AllConst.Add("SA_CommonAlert", SA_CommonAlert);
        AllConst.Add("SA_ConditionHint", SA_ConditionHint);
        AllConst.Add("SA_ContactUSType", SA_ContactUSType);
        AllConst.Add("SA_DefaultSlot", SA_DefaultSlot);
        AllConst.Add("SA_DefenceCenter", SA_DefenceCenter);
        AllConst.Add("SA_Dependence", SA_Dependence);
        AllConst.Add("SA_Device", SA_Device);
        AllConst.Add("SA_DeviceClass", SA_DeviceClass);
        AllConst.Add("SA_Direction", SA_Direction);
        AllConst.Add("SA_Emergency", SA_Emergency);
        AllConst.Add("SA_ErrorCode", SA_ErrorCode);
        AllConst.Add("SA_ErrorCodeShowType", SA_ErrorCodeShowType);
        AllConst.Add("SA_Event", SA_Event);
        AllConst.Add("SA_FTETrackStep", SA_FTETrackStep);
        AllConst.Add("SA_FavoritesType", SA_FavoritesType);
        AllConst.Add("SA_Friends", SA_Friends);
        AllConst.Add("SA_GeneralMenuType", SA_GeneralMenuType);
        AllConst.Add("SA_GiftFromType", SA_GiftFromType);
        AllConst.Add("SA_Gymnos", SA_Gymnos);
        AllConst.Add("SA_HeadQuarters", SA_HeadQuarters);
        AllConst.Add("SA_HeadQuartersDetailType", SA_HeadQuartersDetailType);
        AllConst.Add("SA_Hero", SA_Hero);
        AllConst.Add("SA_HeroHeadAnimState", SA_HeroHeadAnimState);
        AllConst.Add("SA_HeroIconAnim", SA_HeroIconAnim);
        AllConst.Add("SA_HeroRotaDirection", SA_HeroRotaDirection);
        AllConst.Add("SA_HeroState", SA_HeroState);
        AllConst.Add("SA_HeroSwitchType", SA_HeroSwitchType);
        AllConst.Add("SA_HitRatio", SA_HitRatio);
        AllConst.Add("SA_ItemShop", SA_ItemShop);
        AllConst.Add("SA_KVEBoss", SA_KVEBoss);
        AllConst.Add("SA_LeaderBoard", SA_LeaderBoard);
        AllConst.Add("SA_LoadingState", SA_LoadingState);
        AllConst.Add("SA_LoadingStep", SA_LoadingStep);
        AllConst.Add("SA_LoadingType", SA_LoadingType);
        AllConst.Add("SA_LoginType", SA_LoginType);
        AllConst.Add("SA_LookUpRankType", SA_LookUpRankType);
        AllConst.Add("SA_MCPlayType", SA_MCPlayType);
        AllConst.Add("SA_Mail", SA_Mail);
        AllConst.Add("SA_MailSoldierType", SA_MailSoldierType);
        AllConst.Add("SA_MarchType", SA_MarchType);
        AllConst.Add("SA_MenuMainType", SA_MenuMainType);
        AllConst.Add("SA_MissionDataType", SA_MissionDataType);
        AllConst.Add("SA_MissionState", SA_MissionState);
        AllConst.Add("SA_MissionType", SA_MissionType);
        AllConst.Add("SA_NoticeType", SA_NoticeType);
        AllConst.Add("SA_OccupyType", SA_OccupyType);
        AllConst.Add("SA_Option", SA_Option);
        AllConst.Add("SA_PVE", SA_PVE);
        AllConst.Add("SA_PVENoteType", SA_PVENoteType);
        AllConst.Add("SA_Parcel", SA_Parcel);
        AllConst.Add("SA_PlayerIcon", SA_PlayerIcon);
        AllConst.Add("SA_PlayerInfo", SA_PlayerInfo);
        AllConst.Add("SA_PlayerInfoType", SA_PlayerInfoType);
        AllConst.Add("SA_PlayerTalentState", SA_PlayerTalentState);
        AllConst.Add("SA_PlayerTalentType", SA_PlayerTalentType);
        AllConst.Add("SA_PointType", SA_PointType);
        AllConst.Add("SA_PopInfotype", SA_PopInfotype);
        AllConst.Add("SA_PosFlag", SA_PosFlag);
        AllConst.Add("SA_Proto", SA_Proto);
        AllConst.Add("SA_PushType", SA_PushType);
        AllConst.Add("SA_Queue", SA_Queue);
        AllConst.Add("SA_QueueBarState", SA_QueueBarState);
        AllConst.Add("SA_QueueType", SA_QueueType);
        AllConst.Add("SA_RateEvent", SA_RateEvent);
        AllConst.Add("SA_RenderOptionType", SA_RenderOptionType);
        AllConst.Add("SA_RenderType", SA_RenderType);
        AllConst.Add("SA_Res", SA_Res);
        AllConst.Add("SA_ResBuildingFunction", SA_ResBuildingFunction);
        AllConst.Add("SA_ResBuildingInfoDetailState", SA_ResBuildingInfoDetailState);
        AllConst.Add("SA_Research", SA_Research);
        AllConst.Add("SA_Rewards", SA_Rewards);
        // Group names keep the case of their field, so the upper-case "SA_SOLDIER_CREATE" is the
        // only spelling SetConst accepts. Passing "SA_Soldier_Create" throws KeyNotFoundException.
        AllConst.Add("SA_SOLDIER_CREATE", SA_SOLDIER_CREATE);
        AllConst.Add("SA_ScoutTecEffects", SA_ScoutTecEffects);
        AllConst.Add("SA_Script", SA_Script);
        AllConst.Add("SA_SelectItem", SA_SelectItem);
        AllConst.Add("SA_ShipType", SA_ShipType);
        AllConst.Add("SA_ShipYard", SA_ShipYard);
        AllConst.Add("SA_Shop", SA_Shop);
        AllConst.Add("SA_SkillEffect", SA_SkillEffect);
        AllConst.Add("SA_SkillEnable", SA_SkillEnable);
        AllConst.Add("SA_SkillRange", SA_SkillRange);
        AllConst.Add("SA_SkillState", SA_SkillState);
        AllConst.Add("SA_SkillType", SA_SkillType);
        AllConst.Add("SA_SkillUpgradeState", SA_SkillUpgradeState);
        AllConst.Add("SA_Soldier", SA_Soldier);
        AllConst.Add("SA_SoldierType", SA_SoldierType);
        AllConst.Add("SA_StateType", SA_StateType);
        AllConst.Add("SA_Subao", SA_Subao);
        AllConst.Add("SA_System", SA_System);
        AllConst.Add("SA_TalkHintType", SA_TalkHintType);
        AllConst.Add("SA_TechnologyLoad", SA_TechnologyLoad);
        AllConst.Add("SA_TechnologyType", SA_TechnologyType);
        AllConst.Add("SA_TechnologyUpgradeMenuType", SA_TechnologyUpgradeMenuType);
        AllConst.Add("SA_TipTypes", SA_TipTypes);
        AllConst.Add("SA_TrackName", SA_TrackName);
        AllConst.Add("SA_TroopSide", SA_TroopSide);
        AllConst.Add("SA_Tutorial", SA_Tutorial);
        AllConst.Add("SA_UiTips", SA_UiTips);
        AllConst.Add("SA_UnionPosition", SA_UnionPosition);
        AllConst.Add("SA_UnionPrivilege", SA_UnionPrivilege);
        AllConst.Add("SA_UpgradeBuildingAssset", SA_UpgradeBuildingAssset);
        AllConst.Add("SA_UpgradeType", SA_UpgradeType);
        AllConst.Add("SA_VIP", SA_VIP);
        AllConst.Add("SA_VideoState", SA_VideoState);
        AllConst.Add("SA_WorldMenuType", SA_WorldMenuType);
        AllConst.Add("SA_WorldPointOwner", SA_WorldPointOwner);
        AllConst.Add("SubAutomat", SubAutomat);
        AllConst.Add("SA_TempConst", SA_TempConst);
        AllConst.Add("CommandType", CommandType);
        AllConst.Add("SA_Condition", SA_Condition);
        // A new group needs both a field and a line here with the same name string. A field
        // without a line still exists and can be read, but SetConst with its name throws
        // KeyNotFoundException. After this last Add, AllConst is no longer empty, so SetConst will
        // not call Init again.
        AllConst.Add("SA_SwitchType", SA_SwitchType);
    }

    /// <summary>
    /// Registers one value under key in group groupName. The first value seen for a key wins; a later
    /// call with the same pair and a different value is ignored silently, so changing a constant
    /// means changing it at its first source, not re-sending it. A groupName that is not registered
    /// throws KeyNotFoundException from the AllConst indexer, and a null groupName or key throws
    /// ArgumentNullException from the dictionary, so callers must pass exact, case-sensitive group
    /// names as listed in Init.
    /// </summary>
    public static void SetConst(string groupName, string key, int value)
    {
        // An empty AllConst is the only sign that Init has not run, so the first SetConst call
        // builds the name-to-group map itself. Callers need not call Init first, and calling Init
        // after this point throws because the names are already present.
        if (AllConst.Count == 0)
        {
            // Runs at most once through this path. Until it returns, AllConst[groupName] below
            // would throw for any group name.
            Init();
        }
        // The lookup AllConst[groupName] comes first, so an unknown group throws before any key
        // check happens. ContainsKey makes the add conditional; without it, Dictionary.Add would
        // throw ArgumentException for a key already present instead of keeping the first value.
        if (!AllConst[groupName].ContainsKey(key))
        {
            // The entry lands in the field dictionary itself, because AllConst holds that same
            // object. Code reading ConstLoader.SA_Mail, for example, sees the key as soon as
            // SetConst("SA_Mail", key, value) returns.
            AllConst[groupName].Add(key, value);
        }
    }

}
