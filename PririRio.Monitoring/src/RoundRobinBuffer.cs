/*
 * Turns successive raw counter samples into computed values and keeps the latest fixed number of
 * them in a circular array, updating a running total and average on each insert. AddCounterSample
 * computes a value from the previous and current samples and passes it to AddValue. AddValue
 * advances the index, adjusts the total by the value being overwritten and marks the cached
 * minimum and maximum as stale. GetValue returns one aggregate chosen by type. MovingMin and
 * MovingMax rescan the array only when needed, and GetState reads all aggregates together under
 * the lock.
 */
using System;
using System.Diagnostics;
using PririRio.Monitoring.DataContracts;

namespace PririRio.Monitoring
{
    /// <summary>
    /// Holds the five aggregates as read together in one GetState call, so callers can use them as
    /// one set.
    /// </summary>
    [Serializable]
    public struct RoundRobinBufferState
    {
        public RoundRobinBufferState(double current, double movingTotal, double movingAverage, double movingMin, double movingMax)
        {
            Current = current;
            MovingTotal = movingTotal;
            MovingAverage = movingAverage;
            MovingMin = movingMin;
            MovingMax = movingMax;
        }

        public double Current;
        public double MovingTotal;
        public double MovingAverage;
        public double MovingMin;
        public double MovingMax;
    }

    [Serializable]
    public class RoundRobinBuffer : ICloneable
    {
        readonly double[] _buffer;
        readonly object _lockObject = new object();

        /// <summary>
        /// The slot of the newest value. It starts at 0, so the first AddValue writes slot 1, or
        /// slot 0 when the size is 1.
        /// </summary>
        int _index;
        readonly int _size;

        /// <summary>
        /// Sum of all slots, including slots not yet written, which hold 0.
        /// </summary>
        double _movingTotal;
        double _movingAverage;
        /// <summary>
        /// Null means the cached extreme is stale and is recomputed by scanning the whole array on
        /// the next read.
        /// </summary>
        double? _min;
        double? _max;

        CounterSample _lastCounterSample;

        /// <summary>
        /// Size must be at least 1: with 0, the modulo in MoveNext throws DivideByZeroException.
        /// </summary>
        public RoundRobinBuffer(int size)
        {
            _buffer = new double[size];
            _size = size;
        }

        double[] Buffer
        {
            get
            {
                return _buffer;
            }
        }

        int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// When the min and max caches are stale, this call also rescans the array to compute them.
        /// </summary>
        public RoundRobinBufferState GetState()
        {
            lock (_lockObject)
            {
                return new RoundRobinBufferState(Current, MovingTotal, MovingAverage, MovingMin, MovingMax);
            }
        }

        public int Size
        {
            get
            {
                return _size;
            }
        }

        /// <summary>
        /// Wraps around at Size: with size 3 and index 2, the index becomes 3 % 3 = 0.
        /// </summary>
        void MoveNext()
        {
            Index = Index + 1;
            Index %= Size;
        }

        /// <summary>
        /// The value in the newest slot; it is 0 before any value has been added.
        /// </summary>
        public double Current
        {
            get
            {
                return Buffer[Index];
            }
            private set
            {
                Buffer[Index] = value;
            }
        }

        public double MovingTotal
        {
            get
            {
                return _movingTotal;
            }
            private set
            {
                _movingTotal = value;
            }
        }

        public double MovingAverage
        {
            get
            {
                return _movingAverage;
            }
            private set
            {
                _movingAverage = value;
            }
        }

        /// <summary>
        /// Slots not yet written count as 0, so with positive values the minimum stays 0 until
        /// every slot has been filled. For example, size 3 after adding 5 and 7 holds [0, 5, 7],
        /// which gives a minimum of 0.
        /// </summary>
        public double MovingMin
        {
            get
            {
                if (!_min.HasValue)
                {
                    // Starting at Double.MaxValue lets any element replace it, and the array
                    // always has at least one element.
                    _min = Double.MaxValue;

                    foreach (var buff in Buffer)
                    {
                        _min = Math.Min(_min.Value, buff);
                    }
                }

                return _min.Value;
            }
        }

        public double MovingMax
        {
            get
            {
                if (!_max.HasValue)
                {
                    // Double.MinValue is the most negative double, so the first element replaces
                    // it.
                    _max = Double.MinValue;

                    foreach (var buff in Buffer)
                    {
                        _max = Math.Max(_max.Value, buff);
                    }
                }

                return _max.Value;
            }
        }

        public void AddValue(double value)
        {
            MoveNext();

            // After MoveNext, Current reads the slot about to be overwritten, which is the oldest
            // value, so the total stays the sum of the last Size values. Example: size 3, slots
            // [4, 5, 6] at index 2, total 15; adding 8 moves to index 0 and gives 15 + 8 - 4 = 19
            // with slots [8, 5, 6].
            MovingTotal += value - Current;

            // The total is divided by Size, not by the number of values added, so early averages
            // are low: with size 10 and a single value of 50 the average is 5.
            MovingAverage = MovingTotal / Size;

            // The slot is written only after the total update, which needed the old value in it.
            Buffer[Index] = value;

            //invalidation of min/max values since we changed the list
            _min = null;
            _max = null;
        }

        public void AddCounterSample(CounterSample counterSample)
        {
            // The first sample is only stored as the baseline, since the calculator refuses two
            // samples of different counter types (the default one has none). A sample that is not
            // newer is stored as the baseline but adds no value.
            if (counterSample.TimeStamp100nSec > _lastCounterSample.TimeStamp100nSec && counterSample.CounterType == _lastCounterSample.CounterType)
            {
                // The float that ComputeCounterValue returns is widened to double here.
                var value = CounterSampleCalculator.ComputeCounterValue(_lastCounterSample, counterSample);

                AddValue(value);
            }

            _lastCounterSample = counterSample;
        }


        /// <summary>
        /// The Conditional attribute keeps calls to this method only in builds that define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        void DebugWriteManuallyCalculatedValue(CounterSample previous, CounterSample current, float calculated)
        {
            var prevCount = previous.RawValue;
            var curCount = current.RawValue;
            var prevTime = previous.TimeStamp100nSec;
            var curTime = current.TimeStamp100nSec;

            // RawValue and TimeStamp100nSec are long, so this is integer division: a change of 50
            // over 100 ticks gives 0.
            var manualValue = (curCount - prevCount) / (curTime - prevTime);
        }


        /// <summary>
        /// A null aggregation type is treated as LastValue, which returns the latest value.
        /// </summary>
        public double GetValue(AggregationTypeEnum? at)
        {
            double value = 0.0d;

            AggregationTypeEnum aggregationType = AggregationTypeEnum.LastValue;
            if (at.HasValue)
            {
                aggregationType = at.Value;
            }

            // A value outside these five cases leaves the result at 0.0.
            switch (aggregationType)
            {
                case AggregationTypeEnum.LastValue:
                    value = Current;
                    break;
                case AggregationTypeEnum.MovingAverage:
                    value = MovingAverage;
                    break;
                case AggregationTypeEnum.MovingMax:
                    value = MovingMax;
                    break;
                case AggregationTypeEnum.MovingMin:
                    value = MovingMin;
                    break;
                case AggregationTypeEnum.MovingTotal:
                    value = MovingTotal;
                    break;
            }

            return value;
        }


        /// <summary>
        /// The clone gets the array, the index, the total and the average. Its min and max caches
        /// start empty, so it recomputes them on demand, and its last counter sample is the default
        /// one, so its next sample only sets a baseline.
        /// </summary>
        public object Clone()
        {
            var rrb = new RoundRobinBuffer(Size);

            foreach (var buff in Buffer)
            {
                Array.Copy(Buffer, rrb._buffer, Size);

                rrb._index = _index;
                rrb._movingAverage = _movingAverage;
                rrb._movingTotal = _movingTotal;
            }

            return rrb;
        }
    }
}
