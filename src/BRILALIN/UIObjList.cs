namespace BRILALIN
{
    /// <summary>
    /// Indexes on-screen objects; Total must stay last because it equals the count of real entries.
    /// FightResourceManager locates every entry; the hit effects after MonkeyScratch2 (Normal1 to
    /// Normal7, EffectNormal1 to EffectNormal6) must stay consecutive, as FightGameFlow counts on
    /// from Normal1 and EffectNormal1.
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
        Normal1,
        Normal2,
        Normal3,
        Normal4,
        Normal5,
        Normal6,
        Normal7,
        EffectNormal1,
        EffectNormal2,
        EffectNormal3,
        EffectNormal4,
        EffectNormal5,
        EffectNormal6,
        Total
    }
}
