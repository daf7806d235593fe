/*
 * Names banner ad sizes, numbered from 1 so that zero matches no member.
 */
using UnityEngine;

public enum GADBannerSize
{
    BANNER = 1,
    SMART_BANNER = 2,
    FULL_BANNER = 3,
    LEADERBOARD = 4,
    MEDIUM_RECTANGLE = 5
}
