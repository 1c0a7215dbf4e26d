namespace BRILALIN
{
    /// <summary>
    /// Indexes on-screen objects; Total must stay last because it equals the count of real entries,
    /// 33.
    /// </summary>
    public enum UIObjList
    {
        Monkey = 0,
        Fire,
        IcePanel,
        Enemy,
        Star1,
        Star2,
        Star3,
        Star4,
        Star5,
        Star6,
        MonkeyStar1,
        MonkeyStar2,
        MonkeyStar3,
        MonkeyStar4,
        MonkeyStar5,
        MonkeyStar6,
        MonkeyStar7,
        VS,
        StickPanel,
        Poison,
        Base,
        Wind,
        LeftRift,
        RightRift,
        MonkeyCollision,
        EnemyCollision,
        ThreeWindPanel,
        EnemyFlash,
        MonkeyFlash,
        WinPanel,
        MonkeyMad,
        MonkeyScratch1,
        MonkeyScratch2,
        Total
    }
}
