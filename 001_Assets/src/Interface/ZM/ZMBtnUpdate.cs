/*
 * Empty plain class, not a component, with no members.
 */
using UnityEngine;

class ZMBtnUpdate {
}
