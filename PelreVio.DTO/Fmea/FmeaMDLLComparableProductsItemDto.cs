/*
 * Stores one comparable-products lessons learned entry behind properties whose setters compare,
 * store and then pass the property's name to OnPropertyChanged. The strings start empty and the
 * ints, the enum and Count start at their defaults, and none of these starting values raises an
 * event.
 */
using System.ComponentModel;

namespace PelreVio.DTO.Fmea
{
    /// <summary>
    /// Property-change notifying implementation of the lessons learned item contract; a setter
    /// raises PropertyChanged only when the value differs.
    /// </summary>
    public class FmeaMDLLComparableProductsItemDto : IFmeaMDLLComparableProductsItemDto
    {
        private int _id;
        private int _llComparableProductsId;
        private LessonsLearnedTypeEnum _type;
        /// <summary>
        /// Initialized to empty so the getter returns a non-null string before any assignment.
        /// </summary>
        private string _failureEffect = string.Empty;
        private string _failureMode = string.Empty;
        private decimal _count;

        public event PropertyChangedEventHandler? PropertyChanged;

        public int Id
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    // The field is written before the event fires, so handlers that read Id see
                    // the new value.
                    _id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }

        public int LLComparableProductsId
        {
            get => _llComparableProductsId;
            set
            {
                if (_llComparableProductsId != value)
                {
                    _llComparableProductsId = value;
                    OnPropertyChanged(nameof(LLComparableProductsId));
                }
            }
        }

        public LessonsLearnedTypeEnum Type
        {
            get => _type;
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(nameof(Type));
                }
            }
        }

        public string FailureEffect
        {
            get => _failureEffect;
            set
            {
                // String != compares content, not references, so assigning an equal string built
                // elsewhere raises no event.
                if (_failureEffect != value)
                {
                    _failureEffect = value;
                    OnPropertyChanged(nameof(FailureEffect));
                }
            }
        }

        public string FailureMode
        {
            get => _failureMode;
            set
            {
                if (_failureMode != value)
                {
                    _failureMode = value;
                    OnPropertyChanged(nameof(FailureMode));
                }
            }
        }

        public decimal Count
        {
            get => _count;
            set
            {
                // Decimal equality is numeric, so changing 1.0m to 1.00m counts as equal and
                // raises nothing, even though the stored scale stays 1.0m.
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged(nameof(Count));
                }
            }
        }

        /// <summary>
        /// Protected so derived types can raise notifications; ?. reads the handler once, so with
        /// no subscribers nothing is raised and no exception occurs.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
