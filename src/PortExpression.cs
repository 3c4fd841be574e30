using System.Globalization;
using System.Windows.Controls;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    public class PortExpression : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int port = 0;
            // Accepts only a whole number from 1 to 65535; "abc", "0", "-1" or "65536" fail and
            // show where to find the port.
            if (int.TryParse(value.ToString(), out port) && (port > 0) && (port <= 65535))
            {
                return new ValidationResult(true, null);
            }
            string error = "Bitte Port angeben" + "\r\n" +
                           "Die erforderliche Portnummer von dem SQL-Server finden Sie in dem SystemManager unter Informationen/Datenbank";
            return new ValidationResult(false, error);
        }
    }
}
