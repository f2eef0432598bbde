/*
 * Keeps two caller-owned Hashtables in step, both keyed by a local code, one holding its codeset
 * number and the other its codeset name.
 */
using System.Collections;

namespace UniversalMapper_05 {
    public class ValueTriplet {

        public void AddTriplet(Hashtable TripletCode, Hashtable TripletName, string LocalCode, string CodesetNo, string CodesetName) {
            // A code already present in either table is ignored, so duplicates change nothing.
            if (!TripletCode.ContainsKey(LocalCode) && !TripletName.ContainsKey(LocalCode)) {
                TripletCode.Add(LocalCode, CodesetNo);
                TripletName.Add(LocalCode, CodesetName);
            }
        } //end AddTriplet

        public void RemoveTriplet(Hashtable TripletCode, Hashtable TripletName, string LocalCode) {
            // Removes only when both tables hold the code; otherwise neither changes.
            if (TripletCode.ContainsKey(LocalCode) && TripletName.ContainsKey(LocalCode)) {
                TripletCode.Remove(LocalCode);
                TripletName.Remove(LocalCode);
            }
        }//end RemoveTriplet
    }//class
}//namespace
