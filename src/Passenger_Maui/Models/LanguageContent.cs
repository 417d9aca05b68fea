/*
 * Plain data holder for one language's set of strings, with one settable string property per text
 * entry, plus the lang, title, logo and cssPath entries. It has no behaviour. Most property names
 * use lower snake case, so any serializer that maps by name has to match these exact spellings.
 */
using System.Linq;

namespace Passenger_Maui.Models
{
    public class LanguageContent
    {
        /// <summary>
        /// No property has an initializer or validation, so any entry that is not supplied stays
        /// null, and readers must handle that.
        /// </summary>
        public string lang { get; set; }
        public string new_order { get; set; }
        public string active_orders { get; set; }
        public string delayed_orders { get; set; }
        public string history { get; set; }
        public string language { get; set; }
        public string sign_out { get; set; }
        public string additional_info { get; set; }
        public string features { get; set; }
        public string num_taxies { get; set; }
        public string hurring { get; set; }
        public string route_info { get; set; }
        public string auto_location { get; set; }
        public string options { get; set; }
        public string location_to { get; set; }
        public string order { get; set; }
        public string distance { get; set; }
        public string duration { get; set; }
        public string km { get; set; }
        public string min { get; set; }
        public string day { get; set; }
        public string night { get; set; }
        public string initial_rate { get; set; }
        public string call_rate { get; set; }
        public string idle_rate { get; set; }
        public string mileage_rate { get; set; }
        public string total_amount { get; set; }
        public string rate_message { get; set; }
        public string chat { get; set; }
        public string send { get; set; }
        public string message { get; set; }
        public string ok { get; set; }
        public string cancel { get; set; }
        public string review { get; set; }
        public string review_message { get; set; }
        /// <summary>
        /// Pros and Cons are the only capitalised names here, so name-based mapping must use these
        /// exact capitals.
        /// </summary>
        public string Pros { get; set; }
        public string Cons { get; set; }
        public string enter_text { get; set; }
        public string date { get; set; }
        public string from { get; set; }
        public string to { get; set; }
        public string validation_info { get; set; }
        public string phone_number { get; set; }
        public string error_phone_number { get; set; }
        public string enter_validation_code { get; set; }
        public string validate { get; set; }
        public string new_validation_code { get; set; }
        public string title { get; set; }
        public string logo { get; set; }
        public string cssPath { get; set; }
    }
}
