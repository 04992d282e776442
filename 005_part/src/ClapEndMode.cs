/*
 * Two clap ending modes, Stand and Ready; Stand is the zero default.
 */
using UnityEngine;

public enum ClapEndMode
{
    Stand,
    Ready,
}
