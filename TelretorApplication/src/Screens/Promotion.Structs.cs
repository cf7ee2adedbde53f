/*
 * Empty serializable Texts struct for Promotion; its Buttons struct is declared in Promotion.cs.
 */
using System;

namespace Telretor.Application.Screens
{
    public partial class Promotion
    {
        [Serializable]
        public struct Texts
        {
        }
    }
}
