/// <summary>
/// Names sound effects and music tracks by fixed integer values, with none as zero in both enums.
/// </summary>
public enum soundFX {
    none=0,
    btn_default=1,
    kicked_ball=2,
    nokicked_ball=3,
    whistle=4,
    applause=5,
    bu=6,
    ambient=7,
    tifo1=8,
    tifo2=9,
    tifo3=10,
    tifo4=11,
    tifo5=12
}

public enum soundTrack {
    none = 0,
    main_track = 1
}
