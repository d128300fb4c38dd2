/*
 * Declares an internal class with no members or behaviour.
 */
using UnityEngine;

internal class be
{
}
