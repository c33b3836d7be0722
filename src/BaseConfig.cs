/// <summary>
/// Integer state codes that Base.setState switches on to choose effects.
/// </summary>
public class BaseConfig {
    public class BaseState {
        public const int k_normal = 0;
        public const int k_inBattle = 1;
        public const int k_battleFail = 2;
        public const int k_battleWin = 3;
    }
}
