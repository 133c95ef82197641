/*
 * Declares no members, so it behaves just as AllWndEvent does.
 */
using UnityEngine;

public class JJTalkUpdate : AllWndEvent {
}
