/*
 * Declares a MonoBehaviour with no members, so attaching it adds no behavior.
 */
using DG.Tweening;
using GoogleARCore;
using UnityEngine;

public class Lifting : MonoBehaviour
{
}
