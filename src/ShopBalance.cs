using System;
using System.Collections.Generic;

/// <summary>
/// Хранит в себе локальную таблицу балласа покупки в магазине
/// </summary>
public class ShopBalance {

    /// <summary>
    /// One row of the price list. After creation, only cost can change, through SetNewCost.
    /// </summary>
    private class ShopBalanceString {

        private int _idP;
        private string _typeP;
        private int _costP;
        private int _countP;
        private string _cost_typeP;

        public ShopBalanceString(int _id, string _type, int _cost, int _count, string _cost_type){
            _idP = _id;
            _typeP = _type;
            _costP = _cost;
            _countP = _count;
            _cost_typeP = _cost_type;
        }

        public int id {
            get {
                return _idP;
            }
        }

        public string type {
            get {
                return _typeP;
            }
        }

        public int cost {
            get {
                return _costP;
            }
            set {
                _costP = value;
            }
        }

        public int count {
            get {
                return _countP;
            }
        }

        public string cost_type {
            get {
                return _cost_typeP;
            }
        }

        public string ToString(){
            return "ID: " + _idP + ", Type: " + _typeP + ", Cost: " + _costP + ", Count: " + _countP + ", Cost type: " + _cost_typeP;
        }
    }

    /// <summary>
    /// Rows stay in insertion order. Lookups take the first row with a matching id, so a later row
    /// with a duplicate id is never returned.
    /// </summary>
    private static List<ShopBalanceString> _balance;

    /// <summary>
    /// One cached row is shared by GetType, GetCostType, GetCost, GetCount and SetNewCost. A lookup
    /// for a different id replaces it.
    /// </summary>
    private static ShopBalanceString _lastAskedString;

    static ShopBalance() {
        if (_balance == null) {
            _balance = new List<ShopBalanceString>();
        } else {
            _balance.Clear();
        }
    }

    /// <summary>
    /// Empties the list in place and forgets the cached row.
    /// </summary>
    public static void ClearBalance() {
        _lastAskedString = null;
        if (_balance == null) {
            _balance = new List<ShopBalanceString>();
        } else {
            _balance.Clear();
        }
    }

    /// <summary>
    /// Добавляет строку в ЛОКАЛЬНУЮ таблицу баланса покупки в магазине
    /// </summary>
    /// <param name="_id">внутренний ID товара</param>
    /// <param name="_type">тип получемого предмета (METAL, CARD, TROPHY)</param>
    /// <param name="_cost">стоимость покупки</param>
    /// <param name="_count">количество предметов</param>
    /// <param name="_cost_type">валюта (METAL, GOLD)</param>
    public static void AddString(int _id, string _type, int _cost, int _count, string _cost_type) {
        if (_balance == null) {
            _balance = new List<ShopBalanceString>();
        }
        ShopBalanceString newString = new ShopBalanceString(_id, _type, _cost, _count, _cost_type);
        _balance.Add(newString);
    }

    /// <summary>
    /// Возвращает тип предмета по его внутреннему ID из ЛОКАЛЬНОЙ таблицы баланса покупки в магазине
    /// </summary>
    /// <param name="_id">внутренний ID товара</param>
    /// <returns>тип получемого предмета (METAL, CARD, TROPHY)</returns>
    public static string GetType(int _id) {
        if (_balance == null) {
            return null;
        }
        // The list is searched only when the cache holds another id. An unknown id caches null, so
        // the next call searches again.
        if (_lastAskedString == null || _lastAskedString.id != _id) {
            _lastAskedString = _balance.Find(x => x.id == _id);
        }
        if (_lastAskedString != null) {
            return _lastAskedString.type;
        }
        return null;
    }

    public static string GetCostType(int _id) {
        if (_balance == null) {
            return null;
        }
        if (_lastAskedString == null || _lastAskedString.id != _id) {
            _lastAskedString = _balance.Find(x => x.id == _id);
        }
        if (_lastAskedString != null) {
            return _lastAskedString.cost_type;
        }
        return null;
    }

    /// <summary>
    /// Возвращает стоимость предмета по его внутреннему ID из ЛОКАЛЬНОЙ таблицы баланса покупки в магазине
    /// </summary>
    /// <param name="_id">внутренний ID товара</param>
    /// <returns>стоимость покупки</returns>
    public static int GetCost(int _id) {
        // -1 stands for "no table or no such id", not for a price.
        if (_balance == null) {
            return -1;
        }
        if (_lastAskedString == null || _lastAskedString.id != _id) {
            _lastAskedString = _balance.Find(x => x.id == _id);
        }
        if (_lastAskedString != null) {
            return _lastAskedString.cost;
        }
        return -1;
    }

    /// <summary>
    /// Does nothing for an unknown id. It edits the row object itself, so GetCost returns the new
    /// value straight away.
    /// </summary>
    public static void SetNewCost(int _id, int _newCost) {
        if (_balance == null) {
            return;
        }
        if (_lastAskedString == null || _lastAskedString.id != _id) {
            _lastAskedString = _balance.Find(x => x.id == _id);
        }
        if (_lastAskedString != null) {
            _lastAskedString.cost = _newCost;
        }
    }

    /// <summary>
    /// Возвращает количество получаемых предметов по внутренему его ID по ЛОКАЛЬНОЙ таблице баланса
    /// </summary>
    /// <param name="_id">внутренний ID товара</param>
    /// <returns>количество предметов</returns>
    public static int GetCount(int _id) {
        if (_balance == null) {
            return -1;
        }
        if (_lastAskedString == null || _lastAskedString.id != _id) {
            _lastAskedString = _balance.Find(x => x.id == _id);
        }
        if (_lastAskedString != null) {
            return _lastAskedString.count;
        }
        return -1;
    }

    /// <summary>
    /// Проверяет, что строка с указанным внутренним ID есть в ЛОКАЛЬНОЙ таблице баланса
    /// </summary>
    /// <param name="_id">внутренний ID товара</param>
    /// <returns>есть ли строка в данной таблице</returns>
    public static bool IsExist(int _id) {
        // Searches the list directly, without reading or updating the cached row.
        int index = _balance.FindIndex(x => x.id == _id);
        return index >= 0;
    }
}
