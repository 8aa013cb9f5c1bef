/*
 * ENFORCE_TYPE names what an enforce request targets, sent by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ENFORCE_TYPE {
	MONSTER,
	SKILL,
	STONE
}

public partial class MFJsonParser {

	public MFJsonParser() {
	}
}
