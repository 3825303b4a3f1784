/*
 * Stores the player's relations in memory, grouped first by relation type and then by a relation
 * key string, each key holding the roles attached to it. AddRelation creates the nested entries as
 * needed, updates an existing role in place or appends a new one, and broadcasts NewRelation for
 * new entries once login has finished. The lookup methods query by type and key, by key alone
 * across all types, or flatten one type into a new list. The one shared instance lives in the
 * static Instance field.
 */
using System;
using System.Collections.Generic;
using Proto;
using UnityEngine;

namespace Relations
{
    public class KRelationList
    {
        /// <summary>
        /// Created eagerly; the private constructor prevents other instances.
        /// </summary>
        public static KRelationList Instance = new KRelationList();

        private KRelationList()
        {
            _relations = new Dictionary<KEPLAYERRELATION_TYPE, Dictionary<string, List<RoleRelation>>>();
        }

        public void Clear()
        {
            _relations.Clear();
        }

        public void AddRelation(KEPLAYERRELATION_TYPE type, int nRole, KRelationInfo info)
        {
            if (!_relations.ContainsKey(type))
            {
                _relations.Add(type, new Dictionary<string, List<RoleRelation>>());
            }


            if (!_relations[type].ContainsKey(info.szRelation))
            {
                _relations[type].Add(info.szRelation, new List<RoleRelation>());
            }

            var persons = _relations[type][info.szRelation];
            bool isFind = false;
            // The list is already keyed by szRelation, so the match effectively depends on nRole;
            // every matching entry has its info replaced, and no message is sent for updates.
            for (int i = 0; i < persons.Count; i++)
            {
                if (persons[i].nRole == nRole && persons[i].info.szRelation == info.szRelation)
                {
                    persons[i].info = info;
                    isFind = true;
                }
            }

            if (!isFind)
            {
                RoleRelation role = new RoleRelation() {nRole = nRole, info = info};
                _relations[type][info.szRelation].Add(role);
                // Relations added before login ends are stored without a broadcast.
                if (GameClient.Instance.IsLoginEnd)
                {
                    Messenger<KEPLAYERRELATION_TYPE, KRelationInfo>.Broadcast(MessengerKeyDefine.NewRelation,type, info);
                }
            }
        }





        public List<RoleRelation> GetRelation(KEPLAYERRELATION_TYPE type,string  szRelation)
        {
            // Null or empty keys throw ArgumentNullException here and in the key-based DelRelation
            // and HasRelation overloads.
            if (string.IsNullOrEmpty(szRelation))
            {
                throw new ArgumentNullException("szRelation");
            }

            if (!_relations.ContainsKey(type))
            {
                return null;
            }

            if (_relations[type].ContainsKey(szRelation))
            {
                return _relations[type][szRelation];
            }

            return null;
        }

      
        /// <summary>
        /// Removes the whole key with every role under it, not a single role.
        /// </summary>
        public void DelRelation(KEPLAYERRELATION_TYPE type, string pszRelation)
        {
            if (string.IsNullOrEmpty(pszRelation))
            {
                throw new ArgumentNullException("pszRelation");
            }


            if (!_relations.ContainsKey(type))
            {
                return;
            }

            if (_relations[type].ContainsKey(pszRelation))
            {
                _relations[type].Remove(pszRelation);
            }
        }

        public bool HasRelation(KEPLAYERRELATION_TYPE type, string pszRelation)
        {
            if (string.IsNullOrEmpty(pszRelation))
            {
                throw new ArgumentNullException("pszRelation");
            }

            if (!_relations.ContainsKey(type))
            {
                return false;
            }

            return _relations[type].ContainsKey(pszRelation);
        }

        /// <summary>
        /// Returns the first type, in dictionary enumeration order, that holds the key, or the
        /// emKPLAYERRELATION_TYPE_COUNT value when none does; a null target throws from
        /// ContainsKey.
        /// </summary>
        public KEPLAYERRELATION_TYPE GetRelation(string target)
        {
            var enumerator = _relations.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var pair = enumerator.Current;
                if (pair.Value.ContainsKey(target))
                {
                    return enumerator.Current.Key;
                }
            }

            return KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_COUNT;
        }

        public bool HasRelation(string pszRelation)
        {
            if (string.IsNullOrEmpty(pszRelation))
            {
                throw new ArgumentNullException("pszRelation");
            }

            foreach (Dictionary<string, List<RoleRelation>> dict in _relations.Values)
            {
                if (dict.ContainsKey(pszRelation))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Always returns a new list, which is empty when the type is missing, so callers can
        /// change it without affecting the stored lists.
        /// </summary>
        public List<RoleRelation> GetRelationByType(KEPLAYERRELATION_TYPE type)
        {
            List<RoleRelation> relations = new List<RoleRelation>();

            if (_relations.ContainsKey(type))
            {
                foreach (KeyValuePair<string, List<RoleRelation>> relation in _relations[type])
                {
                    relations.AddRange(relation.Value);
                }
            }

            return relations;
        }



        private readonly Dictionary<KEPLAYERRELATION_TYPE, Dictionary<string, List<RoleRelation>>> _relations;

        /// <summary>
        /// A class, so assigning info on an element from the stored list updates the stored
        /// relation directly.
        /// </summary>
        public class RoleRelation
        {
            public KRelationInfo info;
            public int nRole;
        }
    }
}
