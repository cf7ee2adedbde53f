/*
 * Empty serializable Texts struct nested in the partial Rent class.
 */
using System;

namespace Telretor.Application.Screens
{
    public partial class Rent
    {
        [Serializable]
        public struct Texts
        {
        }
    }
}
