/*
 * Empty animator state behaviour that adds no callbacks of its own.
 */
using UnityEngine;

public class DeathBehaviour : StateMachineBehaviour {
}
