/*
 * Adds an empty serializable Audio struct to the partial Environment class.
 */
using System;

namespace Telretor.Application
{
    public partial class Environment
    {
        [Serializable]
        public struct Audio
        {
        }
    }
}
