/*
 * A bindable legal or regulatory requirement row of FMEA master data. Each setter compares the new
 * value with the stored one and notifies only when the value changes.
 */
using Json.Schema.Generation;
using System.ComponentModel;

namespace PelreVio.DTO.Fmea;

public class FmeaMDLegalReqDto : INotifyPropertyChanged, IFmeaMDLegalReqDto
{
    private int id;
    private int masterDataId;
    private string requirement;

    public int Id
    {
        get => id;
        set
        {
            if (id != value)
            {
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }
    }
    public int MasterDataId
    {
        get => masterDataId;
        set
        {
            if (masterDataId != value)
            {
                masterDataId = value;
                OnPropertyChanged(nameof(MasterDataId));
            }
        }
    }
    public string Requirement
    {
        get => requirement;
        set
        {
            if (requirement != value)
            {
                requirement = value;
                OnPropertyChanged(nameof(Requirement));
            }
        }
    }
    /// <summary>
    /// Declared after the properties, which has no effect on behaviour. The setters raise it
    /// through OnPropertyChanged.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// This raiser is virtual, so a subclass can override it to intercept every notification from
    /// the three setters. An override that never calls the base method stops PropertyChanged from
    /// firing at all.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
