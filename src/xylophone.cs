/*
 * Xylophone scene instrument; all behaviour is inherited from SimpleInstrument.
 */
using UnityEngine;
using UnityEngine.UI;

public class xylophone : SimpleInstrument {

}
