using UnityEngine;

namespace Common.Connection {
    /// <summary>
    /// Keeps each committed batch in PlayerPrefs under `DatapileUtil.key(n)`, n counting up from 0
    /// past the batches already kept, across runs.
    /// </summary>
    public class Datapile : IDatapile {
        public IDatapileTransaction transaction() {
            return new DatapileTransaction(this);
        }

        public void add(string json) {
            int n = 0;
            while (PlayerPrefs.HasKey(DatapileUtil.key(n))) {
                n++;
            }
            PlayerPrefs.SetString(DatapileUtil.key(n), json);
            PlayerPrefs.Save();
        }
    }
}
