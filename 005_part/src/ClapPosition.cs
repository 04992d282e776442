/*
 * Three clap heights ordered Low to High, with values zero to two.
 */
using UnityEngine;

public enum ClapPosition
{
    Low,
    Mid,
    High,
}
