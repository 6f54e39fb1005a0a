/*
 * Serializable record of two strings, PurchaseObj and PurchaseIdendificator, with no behavior.
 */
using System;
using UnityEngine;
using UnityDI;

namespace DRARITEC.Crafties.InApp
{
    [Serializable]
    public class InAppInfo
    {
        public string PurchaseObj;
        public string PurchaseIdendificator;
    }
}
