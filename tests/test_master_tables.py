import os
import re
import uuid

import pytest
import requests

from helper import BASE, Page, db, signed_in


def page(access='All', table='CDSL~Geographical'):
    p = Page(signed_in(access=access), '/MasterTables.aspx')
    p.fields.update(hdnCommonGridBind=table, hdntablename=table.split('~')[1])
    return p


def unique():
    return uuid.uuid4().hex[:8]


def add(p, obj, *values):
    return p.callback('CbpContainer', '~'.join(('Fill', obj) + values))['props']


def row_id(table, key, column, value):
    return db("select %s from %s where %s='%s'" % (key, table, column, value))[0][0]


def test_sign_in_refuses_an_unknown_login():
    answer = requests.post(BASE + '/SignIn.axd', data={'login': 'nobody', 'access': 'All', 'ReturnUrl': ''})
    assert 'Unknown login id' in answer.text


def test_show_a_table_lists_its_rows_and_code_columns():
    name = 'Country ' + unique()
    db("insert into tbl_master_country (cou_country) values ('%s')" % name)
    result = page(table='KRA~Country').callback('CbpContainer', 'ShowCommonMasterGvw~')
    assert result['props']['cpBindCommon'] == 'ShowCommonGvw'
    assert name in result['html'] and 'CVL Code' in result['html'] and 'CDSL Code' not in result['html']


def test_add_a_row_with_no_similar_row():
    name = 'Zone' + unique()
    props = add(page(), 'Geographical', name)
    assert props['cpResult'] == 'New Geographical Add Successfully' and props['cpBindGrid'] is None
    assert db("select count(*) from Master_Geographical where Geographical_Description='%s'" % name) == [['1']]
    signed_out = requests.get(BASE + '/MasterTables.aspx')
    assert signed_out.status_code == 200 and '<script>SignOff();</script>' in signed_out.text


def test_add_currency_stores_all_nine_fields():
    name = 'Rupee' + unique()
    add(page(table='CDSL~Currency'), 'Currency', name, 'Rs', 'INR', '356', '.', '2', 'Paise', 'p', 'Lakh')
    assert db("select Currency_Symbol, Currency_AmountDisplayBasis from Master_Currency where Currency_Name='%s'" % name) == [['Rs', 'Lakh']]


def test_similar_rows_are_listed_then_added_anyway_or_deleted():
    word = unique()
    p = page()
    add(p, 'Geographical', 'East ' + word)
    props = add(p, 'Geographical', word)
    assert props['cpResult'] is None and props['cpBindGrid']
    listed = p.callback('GvExistsInfo', 'ExistsInfo~%s~Geographical~%s' % (props['cpBindGrid'], word))
    assert 'East ' + word in listed['html']
    assert p.callback('GvExistsInfo', 'Continue~Geographical~' + word)['props']['cpAfterContinue'] == 'AfterContinue~Add Successfully'
    assert db("select count(*) from Master_Geographical where Geographical_Description='%s'" % word) == [['1']]
    east = row_id('Master_Geographical', 'Geographical_ID', 'Geographical_Description', 'East ' + word)
    page('View').callback('GvExistsInfo', 'DeleteExistInfo~Geographical~%s~%s' % (east, word))
    assert db("select count(*) from Master_Geographical where Geographical_ID=%s" % east) == [['1']]
    deleted = p.callback('GvExistsInfo', 'DeleteExistInfo~Geographical~%s~%s' % (east, word))['props']
    assert deleted['cpAfterDelete'].startswith('DeleteWithBind~Delete Successfully~')
    assert db("select count(*) from Master_Geographical where Geographical_ID=%s" % east) == [['0']]


def test_add_static_data_codes():
    code = unique()
    p = page()
    assert add(p, 'CDSLStaticData', 'D' + code, 'Geographical', code, 'S1')['cpResult']
    assert db("select CdslStaticData_SubTypeCode from Master_CdslStaticDataCode where CdslStaticData_TypeCode='%s'" % code) == [['S1']]
    assert add(p, 'KRAStaticData', 'V' + code, 'Type' + code, 'T1', code, 'SC', '2')['cpResult']
    assert db("select KRAStaticData_KRAId from Config_KRAStaticData where KRAStaticData_Code='%s'" % code) == [['2']]


def test_edit_fills_the_form_and_update_saves():
    name = 'Salary' + unique()
    p = page(table='CDSL~AnnualIncome')
    add(p, 'AnnualIncome', name, '100', '200')
    id = row_id('Master_AnnualIncome', 'AnnualIncome_ID', 'AnnualIncome_Description', name)
    assert p.callback('gvwCommon', 'Edit~' + id)['props']['cpEdit'] == '%s~~~~~%s~100~200' % (id, name)
    result = p.callback('gvwCommon', "UpdateCommon~AnnualIncome~%s's~150~250" % name, hdnEditID=id)
    assert result['props']['cpUpdate'] == 'Success'
    assert db("select AnnualIncome_Description, AnnualIncome_From, AnnualIncome_To from Master_AnnualIncome where AnnualIncome_ID=" + id) == [[name + "'s", '150', '250']]
    assert p.callback('gvwCommon', 'UpdateCommon~AnnualIncome~x~1~2', hdnEditID='999999')['props']['cpUpdate'] == 'fail'


def test_delete_a_row():
    name = 'Lang' + unique()
    p = page(table='CDSL~Language')
    add(p, 'Language', name)
    id = row_id('Master_Language', 'Language_ID', 'Language_Name', name)
    assert page('View', 'CDSL~Language').callback('gvwCommon', 'DeleteCommon~' + id)['props']['cpDelete'] is None
    assert db("select count(*) from Master_Language where Language_ID=" + id) == [['1']]
    assert p.callback('gvwCommon', 'DeleteCommon~' + id)['props']['cpDelete'] == 'Success'
    assert db("select count(*) from Master_Language where Language_ID=" + id) == [['0']]


@pytest.mark.parametrize('access,enabled', [('DelAdd', True), ('View', False)])
def test_delete_link_follows_page_access(access, enabled):
    add(page(), 'Geographical', 'Access' + unique())
    html = page(access).callback('CbpContainer', 'ShowCommonMasterGvw~')['html']
    links = re.findall(r'<a[^>]*>Delete</a>', html)
    assert links and all(('href' in link) == enabled for link in links)
    assert all('href' in link for link in re.findall(r'<a[^>]*>Edit</a>', html))


def test_filter_row_filters_and_all_clears():
    word = unique()
    p = page()
    other = unique()
    add(p, 'Geographical', word)
    add(p, 'Geographical', other)
    html = p.callback('gvwCommon', 'CommonGvwFilter~s')['html']
    assert 'dxgvFilterRow' in html
    html = p.callback('gvwCommon', 'dx:filter', **{'gvwCommon$F3': word})['html']
    assert word in html and other not in html
    html = p.callback('gvwCommon', 'CommonGvwFilter~All')['html']
    assert other in html and 'dxgvFilterRow' in html


def spreadsheet(rows):
    cells = ''.join('<Row>%s</Row>' % ''.join('<Cell><Data ss:Type="String">%s</Data></Cell>' % c for c in row) for row in rows)
    return ('<?xml version="1.0"?><Workbook xmlns="urn:schemas-microsoft-com:office:spreadsheet" '
            'xmlns:ss="urn:schemas-microsoft-com:office:spreadsheet"><Worksheet ss:Name="Sheet1"><Table>%s</Table></Worksheet></Workbook>' % cells)


def test_export_template_downloads_note_and_captions():
    p = page(table='KRA~Country')
    answer = p.postback('cmbExport', cmbExport='Excel', hdnhedeartext='Description,CVLCode,NDMLCode,DOTEXCode')
    assert 'attachment' in answer.headers['Content-Disposition']
    assert re.search(r'Please Changes Excel.*</Row>\s*<Row>.*>Description<.*>CVLCode<.*>NDMLCode<.*>DOTEXCode<', answer.text, re.S)


def test_import_adds_new_rows_with_their_codes_once():
    code, word = unique(), unique()
    p = page(table='KRA~Country')
    add(p, 'KRAStaticData', 'V' + code, 'Country', 'C', code, '', '1')
    add(p, 'KRAStaticData', 'W' + code, 'Country', 'C', code + 'D', '', '3')
    rows = [['note'], ['Description', 'CVLCode', 'NDMLCode', 'DOTEXCode'], ['Land ' + word, code, '', code + 'D'], ['Isle ' + word]]
    p.postback('cmbImport', files={'FileUpload': ('import%s.aspx' % word, spreadsheet(rows))}, cmbImport='Import')
    assert 'callbackend();' not in p.html and db("select count(*) from tbl_master_country where cou_country like '%% %s'" % word) == [['0']]
    for p in (p, page(table='KRA~Country')):
        p.postback('cmbImport', files={'FileUpload': ('import%s.xls' % word, spreadsheet(rows))}, cmbImport='Import')
        assert 'callbackend();' in p.html
    assert db("select count(*) from tbl_master_country where cou_country like '%% %s'" % word) == [['2']]
    assert db("select Country_CvlID, Country_DotExID from tbl_master_country where cou_country='Isle %s'" % word) == [['NULL', 'NULL']]
    html = p.callback('CbpContainer', 'ShowCommonMasterGvw~')['html']
    assert re.search(r'Land %s</td><td>.*?</td><td>%s</td><td></td><td>%sD</td>' % (word, code, code), html)
    assert not any(word in f for f in os.listdir('/tmp/enterprise-import'))
