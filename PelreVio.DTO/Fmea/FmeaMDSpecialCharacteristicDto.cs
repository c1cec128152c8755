/*
 * Carries one special characteristic entry tied to a MasterDataId and raises PropertyChanged only
 * when a setter receives a value different from the stored one. Assigning the current value again
 * raises nothing.
 */
using System.ComponentModel;

namespace PelreVio.DTO.Fmea
{
    public class FmeaMDSpecialCharacteristicDto : IFmeaMDSpecialCharacteristicDto, INotifyPropertyChanged
    {
        private int _specialCharacteristicId;
        private int _masterDataId;
        private string _name;
        /// <summary>
        /// Null means no linked parameter; a move between null and a number counts as a change and
        /// raises the event.
        /// </summary>
        private int? _parameterSpecialCharacteristicId;

        public event PropertyChangedEventHandler PropertyChanged;

        public int SpecialCharacteristicId
        {
            get => _specialCharacteristicId; set
            {
                if (_specialCharacteristicId != value)
                {
                    _specialCharacteristicId = value;
                    OnPropertyChanged(nameof(SpecialCharacteristicId));
                }
            }
        }

        public int MasterDataId
        {
            get => _masterDataId;
            set
            {
                if (_masterDataId != value)
                {
                    _masterDataId = value;
                    OnPropertyChanged(nameof(MasterDataId));
                }
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                // String inequality compares text, so a different string instance with the same
                // characters raises no event.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public int? ParameterSpecialCharacteristicId
        {
            get => _parameterSpecialCharacteristicId;
            set
            {
                if (_parameterSpecialCharacteristicId != value)
                {
                    _parameterSpecialCharacteristicId = value;
                    OnPropertyChanged(nameof(ParameterSpecialCharacteristicId));
                }
            }
        }

        /// <summary>
        /// The null-conditional call means nothing happens when there are no subscribers; callers
        /// pass nameof values so the reported name follows property renames.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
