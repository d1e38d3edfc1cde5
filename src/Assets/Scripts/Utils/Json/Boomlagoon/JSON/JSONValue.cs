using System;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// Represents the type of a JSON value
    /// </summary>
    public enum JSONValueType
    {
        /// <summary>
        /// Represents a String JSON Value
        /// </summary>
        String,

        /// <summary>
        /// Represents a Number JSON Value
        /// </summary>
        Number,

        /// <summary>
        /// Represents an Object JSON Value
        /// </summary>
        Object,

        /// <summary>
        /// Represents an Array JSON Value
        /// </summary>
        Array,

        /// <summary>
        /// Represents a Boolean JSON Value
        /// </summary>
        Boolean,

        /// <summary>
        /// Represents a Null JSON Value
        /// </summary>
        Null        
    }
}
