/*
 * Empty MonoBehaviour that declares no members.
 */
using DG.Tweening;
using UnityEngine;

public class S2DManager : MonoBehaviour {
}
