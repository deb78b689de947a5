/*
 * Contract for objects carrying a nullable UTC modification timestamp.
 */
namespace PririRio.DataContracts
{
    using System;

    public interface IEvaluationElement
    {
        #region Properties

        DateTime? ModificationDateTimeUtc { get; set; }

        #endregion Properties
    }
}
