/*
 * Names the three terrain feature kinds: mountains, hills and plateaus.
 */
using System;

        [Serializable]
public enum FeatureType
{
	Mountains,
	Hills,
	Plateaus
}
