/*
 * Bit flags for item traits; every member is a distinct single bit, from 1 << 0 up to 1 << 26, so
 * traits combine with bitwise OR.
 */
using System;

namespace DRARITEC.Crafties.Config
{
	[Flags]
	public enum ItemType
	{
		/// <summary>
		/// No member is zero, so a combination is plain arithmetic: Food | Drink gives 4 | 2097152
		/// = 2097156.
		/// </summary>
		CanBePlacedToHand = 1 << 0,
		Character = 1 << 1,
		Food = 1 << 2,
		Ingredient = 1 << 3,
		Cap = 1 << 4,
		CanBePlacedOnFire = 1 << 5,
		WateringCan = 1 << 6,
		Kitchenware = 1 << 7,
		Flower = 1 << 8,
		LiquidContainer = 1 << 9,
		Fireable = 1 << 10,
		Tableware = 1 << 11,
		HighObject = 1 << 12,
		BeamCutter = 1 << 13,
		WashItems = 1 << 14,
		CarryItems = 1 << 15,
		LiquidContainerSmall = 1 << 16,
		Seed = 1 << 17,
		Garbage = 1 << 18,
		Pet = 1 << 19,
		WashMouth = 1 << 20,
		Drink = 1 << 21,
		WashBody = 1 << 22,
		InteractiveInSlot = 1 << 23,
		Сoloring = 1 << 24,
		Wallpaper = 1 << 25,
		MoneyCat = 1 << 26
	}
}
