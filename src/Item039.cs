/*
 * Plain element moved between Cell039 cells; it adds no members.
 */
using UnityEngine;

public class Item039 : Element {
}
