/*
 * A bindable resource-planning row of FMEA master data. It holds a resource type, a department, a
 * meeting count and a time per meeting, linked by MasterDataId. Each setter raises PropertyChanged
 * only on a real change of value.
 */
using Json.Schema.Generation;
using System.ComponentModel;

namespace PelreVio.DTO.Fmea;

public class FmeaMDResourceDto : IFmeaMDResourceDto, INotifyPropertyChanged
{
    private int _id;
    private int _masterDataId;
    private ResourceTypeEnum _resourceType;
    private string _department;
    private int _meetingCount;
    private int _timePerMeeting;

    public event PropertyChangedEventHandler? PropertyChanged;

    public int Id
    {
        get => _id;
        set
        {
            if (_id != value)
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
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
    public ResourceTypeEnum ResourceType
    {
        get => _resourceType;
        set
        {
            if (_resourceType != value)
            {
                _resourceType = value;
                OnPropertyChanged(nameof(ResourceType));
            }
        }
    }
    public string Department
    {
        get => _department;
        set
        {
            if (_department != value)
            {
                _department = value;
                OnPropertyChanged(nameof(Department));
            }
        }
    }
    /// <summary>
    /// No range is enforced here. Zero or negative counts are stored and announced like any other
    /// value.
    /// </summary>
    public int MeetingCount
    {
        get => _meetingCount;
        set
        {
            if (_meetingCount != value)
            {
                _meetingCount = value;
                OnPropertyChanged(nameof(MeetingCount));
            }
        }
    }
    /// <summary>
    /// Like MeetingCount, this accepts any int, and the setter announces it only when it differs
    /// from the stored value.
    /// </summary>
    public int TimePerMeeting
    {
        get => _timePerMeeting;
        set
        {
            if (_timePerMeeting != value)
            {
                _timePerMeeting = value;
                OnPropertyChanged(nameof(TimePerMeeting));
            }
        }
    }

    /// <summary>
    /// Invokes the handlers with this object as sender. If nothing is subscribed, nothing happens.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
