namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// Represents state for an agent.
    /// </summary>
    public enum EAgentState
    {
        NOT_READY = 0,
        SPAWN,
        READY,
        DEAD
    }
    
    /// <summary>
    /// Represents types for enemies.
    /// </summary>
    public enum EEnemyType
    {
        KAMIKAZE = 0,
        RANGE,
        /// <summary>
        /// MAX is a count marker, not a spawnable type.
        /// </summary>
        MAX
    }

    /// <summary>
    /// Represents types of projectile.
    /// </summary>
    public enum EProjectileType
    {
        FIRE_BALL = 0
    }    
    
    /// <summary>
    /// Represents a kind of effect.
    /// </summary>
    public enum EEffectType
    {
        /// <summary>
        /// EXPLOSION is -1, so the following members start at 0.
        /// </summary>
        EXPLOSION = -1,
        EXPLOSION_ROUND_ORANGE,
        SPARK_ROUND
    }

    /// <summary>
    /// Represents types for player powerups.
    /// </summary>
    public enum EPlayerPowerupType
    {
        /// <summary>
        /// INVALID is -1 and MAX marks the end, so the real powerups are 0 to 3.
        /// </summary>
        INVALID = -1,
        CANDY,
        MAX_AMMO,
        FULL_RELOAD,
        EXTRA_LIFE,
        MAX
    }

    /// <summary>
    /// Represents a drop for enemy killed.
    /// </summary>
    public enum EAIDropType
    {
        /// <summary>
        /// NONE is -1 so REGULAR starts at 0; MAX is the count of real drop types.
        /// </summary>
        NONE = -1,
        REGULAR,
        RARE,
        LEGENDARY,
        MAX
    }

    /// <summary>
    /// Represents directions for blocks.
    /// </summary>
    public enum EBlockDirection
    {
        NONE = -1,
        UP,
        RIGHT,
        DOWN,
        LEFT
    }

    /// <summary>
    /// Represents texture allowed for special blocks.
    /// </summary>
    public enum ESpecialBlockTextureType
    {
        TEXTURE_VINES = 0,
        MAX
    }

    public enum EBlockShadow
    {
        SHADOW_NONE = 0,
        SHADOW_REGULAR,
        SHADOW_BLEND,
    }

    /// <summary>
    /// Represents rotation for blocks without a sprites.
    /// </summary>
    public enum EBlockSpriteRotation
    {
        NONE = 0,
        RIGHT,
        UPSIDE,
        LEFT
    }

    /// <summary>
    /// Represents texture allowed for blocks.
    /// </summary>
    public enum EBlockTextureType
    {
        TEXTURE_WOOD = 0,
        ICE,
        TEXTURE_STONE,
        HIDDEN,
        MAX
    }

    /// <summary>
    /// Represents key for blocks textures sprites.
    /// </summary>
    public enum EBlockSpriteType
    {
        CONCAVE_LEFT_DOWN = 0,
        CONCAVE_LEFT_UP,
        CONVEX_LEFT_DOWN,
        CONVEX_LEFT_UP,
        CROSS,
        LINE_HORIZONTAL,
        LINE_VERTICAL,
        NONE,
        BIG_SQUARE,
        MAX
    }

    public enum EWaveCheckReadyState
    {
        NONE = 0,
        SPAWNS,
        AGENT
    }

    /// <summary>
    /// Represents directions for blocks.
    /// </summary>
    public enum EEnemyIncomingDirection
    {
        /// <summary>
        /// RANDOM is -1, so the concrete directions begin at 0 with RANDOM_HORIZONTAL.
        /// </summary>
        RANDOM = -1,
        RANDOM_HORIZONTAL,
        RANDOM_VERTICAL,
        NORTH,
        SOUTH,
        EAST,
        WEST
    }
}
