/* Stand-in for the maker's plk_J1.dll (see README.md): pd_jj2ja_Making only, filled in later. */
