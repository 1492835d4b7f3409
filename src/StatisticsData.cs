/*
 * Holds one statistic's count together with the UI Text that shows it. Callers increment the count
 * and then call SetTextfield to write it as a number, as "NA" when not applicable, or as Yes/No.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsData 
{
    private Text _textField;
    private int _counter;
    private bool _bIsApplicable;

    public StatisticsData(Text textfield, bool isApplicable)
    {
        _textField = textfield;
        _counter = 0;
        _bIsApplicable = isApplicable;
    }


    public Text TextField
    {
        get {
            return _textField;
        }
        set {
            _textField = value;
        }
    }

    public int Counter
    {
        get
        {
            return _counter;
        }
    }

    public void IncrementCounter()
    {
      _counter ++;
    }

    public void SetTextfield()
    {
      if(_bIsApplicable)
      {
          _textField.text = _counter.ToString(); 

      }else
      {
          _textField.text = "NA";
      }
    }

    public void SetTextfield(bool displayAsBool)
    {

        if (displayAsBool)
        {
            // Only a count of exactly 1 shows Yes; 0, or 2 or more, shows No.
            _textField.text = _counter == 1 ? "Yes" : "No";
        }
        else
        {
            SetTextfield();
        }
    }

}
